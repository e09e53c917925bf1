/*
 * Asks for a road model for a task given by GUID. Encode writes the base fields and then the GUID
 * as text, and Decode reads the text back and parses it. Result exposes the result object created
 * with the command.
 */
using System;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    public class GetRoadModelCommand : BeldalioCommandBase
    {
        public override void Invoke(ICommandInvokerStrategy invokerStrategy)
        {
            // Dispatches to the strategy with this command's concrete type.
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
            get { return CommandIds.GET_ROADMODEL; }
        }

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            stream.Write(this.m_TaskGUID.ToString());
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            string tmpGuidString;
            stream.Read(out tmpGuidString);
            // Throws FormatException on text that is not in a GUID format.
            this.m_TaskGUID = new Guid(tmpGuidString);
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
        private GetRoadModelCommandResult m_result = new GetRoadModelCommandResult();
        #endregion

    }
}
