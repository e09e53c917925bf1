/*
 * Sends an action type string after the base header. Unlike most commands here, Encode and Decode
 * leave out the embedded result, so the result object is not carried in this command's own
 * encoding.
 */
using Cyvovo.Beldalio.Service.Streaming;
using System.ServiceModel;

namespace Cyvovo.Beldalio.Service.Commands
{
    public class RunActionCommand : BeldalioCommandBase
    {
        /// <summary>
        /// Empty by default, so an unset action still encodes as a string.
        /// </summary>
        string m_actionType = "";

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            stream.Write(m_actionType);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            // Reads only the action type after the header, matching Encode exactly.
            stream.Read(out m_actionType);
        }

        //Override
        public override void Invoke(ICommandInvokerStrategy invokerStrategy)
        {
            invokerStrategy.Invoke(this);
        }

        private RunActionCommandResult m_result = new RunActionCommandResult();
        public override ICommandResult Result
        {
            get
            {
                return m_result;
            }
        }

        public override CommandIds CommandId
        {
            get
            {
                return CommandIds.RUN_ACTION;
            }
        }

        #region Properties

        public string ActionType
        {
            get { return m_actionType; }
            set { m_actionType = value; }
        }

        #endregion

    }
}
