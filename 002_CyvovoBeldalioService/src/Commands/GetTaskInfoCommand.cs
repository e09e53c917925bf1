using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// Request for the info of one task, selected by a long id.
    /// </summary>
    public class GetTaskInfoCommand : BeldalioCommandBase
    {
        /// <summary>
        /// Encode writes the result's id, name and description itself but omits its error code.
        /// Decode hands off to m_result.Decode, which also reads an error code, so the two sides do
        /// not carry the same fields.
        /// </summary>
        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            stream.Write(this.TaskId);

            stream.Write(this.m_result.TaskId);
            stream.Write(this.m_result.TaskName);
            stream.Write(this.m_result.Description);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            stream.Read(out m_taskId);
            m_result.Decode(stream);
        }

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
            get { return CommandIds.GET_TASKINFO; }
        }
        public long TaskId
        {
            get { return m_taskId; }
            set { m_taskId = value; }
        }

        #region Private fields

        /// <summary>
        /// -1 until set by the caller or by Decode.
        /// </summary>
        private long m_taskId = -1;
        private GetTaskInfoCommandResult m_result = new GetTaskInfoCommandResult();
        #endregion

    }
}
