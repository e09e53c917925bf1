/*
 * Requests result object ids for a task identified by GUID, with the result embedded in the same
 * stream. Encode writes the base fields, then the GUID as text, then the result, and Decode
 * mirrors that order.
 */
using System;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    public class GetResultObjectIdsCommand : BeldalioCommandBase
    {
        public override void Invoke(ICommandInvokerStrategy invokerStrategy)
        {
            invokerStrategy.Invoke(this);
        }

        public override ICommandResult Result
        {
            get
            {
                return m_result;
            }
        }

        public override CommandIds CommandId
        {
            get { return CommandIds.GET_RESULT_OBJECTIDS; }
        }

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            // Guid.ToString() produces the hyphenated 32-hex-digit form, which the Guid(string)
            // constructor in Decode accepts.
            stream.Write(m_TaskGUID.ToString());
            m_result.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            string tmpString;
            stream.Read(out tmpString);
            // Throws FormatException if the text is not a GUID, and the result is then left
            // undecoded.
            m_TaskGUID = new Guid(tmpString);
            m_result.Decode(stream);
        }

        #region Input

        public Guid TaskGUID
        {
            get { return m_TaskGUID; }
            set { m_TaskGUID = value; }
        }

        #endregion

        #region Private Fields

        private Guid m_TaskGUID = Guid.Empty;
        private GetResultObjectIdsCommandResult m_result = new GetResultObjectIdsCommandResult();
        #endregion
    }
}
