/*
 * Serializes a GET_TMGREG6 request keyed by a string. The encoded form is the base header, the
 * key, then the embedded result, and Decode reads those three parts back in the same order.
 */
using Cyvovo.Beldalio.Service.Streaming;
using System.ServiceModel;

namespace Cyvovo.Beldalio.Service.Commands
{
    public class GetTMGReg6Command : BeldalioCommandBase
    {
        /// <summary>
        /// Defaults to an empty string, so an unset key is still written as a string value.
        /// </summary>
        private string m_key = "";

        //Override
        public override void Invoke(ICommandInvokerStrategy invokerStrategy)
        {
            invokerStrategy.Invoke(this);
        }

        private GetTMGReg6CommandResult m_result = new GetTMGReg6CommandResult();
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
                return CommandIds.GET_TMGREG6;
            }
        }

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            stream.Write(m_key);
            m_result.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            stream.Read(out m_key);
            // Decoding into the same result instance means Result returns the decoded reply
            // afterward.
            m_result.Decode(stream);
        }

        #region Properties
        public string Key
        { 
            get { return m_key; }
            set { m_key = value; }
        }
        #endregion
    }
}
