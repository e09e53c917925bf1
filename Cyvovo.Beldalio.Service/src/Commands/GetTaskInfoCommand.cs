/*
 * Carries a request for one task's info, and its result, through a BinaryStream. Encode writes the
 * base command fields, then the task id, then the result, and Decode must read them back in that
 * same order. Invoke passes the command to the invoker strategy.
 */
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// Request for the info of one task, selected by a long id.
    /// </summary>
    public class GetTaskInfoCommand : BeldalioCommandBase
    {
        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            stream.Write(this.TaskId);
            m_result.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            // The id is read at the same position Encode writes it, right after the base fields,
            // and it replaces any id set earlier.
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
        /// <summary>
        /// A single result instance is created with the command, filled in place by Decode, written
        /// by Encode and returned by Result.
        /// </summary>
        private GetTaskInfoCommandResult m_result = new GetTaskInfoCommandResult();
        #endregion

    }
}
