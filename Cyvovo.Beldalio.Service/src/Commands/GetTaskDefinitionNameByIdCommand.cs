/*
 * Looks up a task definition's name by task GUID. Encode writes the base fields, the GUID as text
 * and the result. Decode reads them back in that order and parses the GUID.
 */
using System;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    public class GetTaskDefinitionNameByIdCommand : BeldalioCommandBase
    {
        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            stream.Write(this.m_TaskGUID.ToString());
            m_result.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            string tmpGuidString;
            stream.Read(out tmpGuidString);
            // Throws FormatException on text that is not in GUID format, before the result is
            // read.
            this.m_TaskGUID = new Guid(tmpGuidString);
            m_result.Decode(stream);
        }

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
            get { return CommandIds.GET_TASKDEFINITION_BY_ID; }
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
        /// <summary>
        /// Created with the command; Result returns it, and Decode fills it in place.
        /// </summary>
        private GetTaskDefinitionNameByIdCommandResult m_result = new GetTaskDefinitionNameByIdCommandResult();

        #endregion

    }
}
