/*
 * Carries a request to give the object with a given id a new name, along with its result. Encode
 * writes the base part, ObjectId as a long, NewName and then the result's error code. Decode reads
 * them back in that order, so the result travels in both directions.
 */
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    public class SetFeatureNameCommand : BeldalioCommandBase
    {
        #region Fields
        private SetFeatureNameCommandResult m_result = new SetFeatureNameCommandResult();
        #endregion

        #region API/SPI

        public long ObjectId { get; set; }

        public string NewName { get; set; }

        public SetFeatureNameCommand()
        {
            // Defaults are 0 and an empty string, which gives Encode a non-null name to write for
            // a command built without settings.
            ObjectId = 0;
            NewName = string.Empty;
        }

        public override void Invoke(ICommandInvokerStrategy invokerStrategy)
        {
            invokerStrategy.Invoke(this);
        }

        public override ICommandResult Result
        {
            get { return m_result; }
        }

        public override CommandIds CommandId
        {
            get
            {
                return CommandIds.SET_FEATURE_NAME;
            }
        }

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            stream.Write(ObjectId);
            stream.Write(NewName);
            m_result.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            string s;
            long l;

            stream.Read(out l);
            ObjectId = l;
            stream.Read(out s);
            NewName = s;
            m_result.Decode(stream);
        }

        #endregion
    }
}
