/*
 * Asks for the tasks tied to a ref link id under a tag and holds the reply in the same object. The
 * request fields follow the base header in a fixed order. The result writes its tasks as a count
 * followed by each task's own encoding. Decoding builds each entry through a factory passed to
 * ReadList, so every decoded task is a new TaskType.
 */
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// Finds the tasks whose net element is the given ref link, filtered by a category tag ("" for
    /// any). Wire order: header, RefLinkId, TAG, then the result.
    /// </summary>
    public class GetTasksByNetElementIdCommand : BeldalioCommandBase
    {
        private readonly GetTasksByNetElementIdCommandResult m_result = new GetTasksByNetElementIdCommandResult();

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
            get { return CommandIds.GET_TASKS_BY_NETELEMENT_ID; }
        }

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            // RefLinkId travels as an int and TAG as a string. Decode reads them back in this
            // order.
            stream.Write(RefLinkId);
            stream.Write(TAG);
            m_result.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            int refLinkId;
            string tag;
            stream.Read(out refLinkId);
            RefLinkId = refLinkId;
            stream.Read(out tag);
            TAG = tag;
            m_result.Decode(stream);
        }

        public int RefLinkId { get; set; }
        public string TAG { get; set; }
    }

    /// <summary>
    /// The tasks found, after the error code.
    /// </summary>
    public class GetTasksByNetElementIdCommandResult : ICommandResult
    {
        public void Encode(BinaryStream stream)
        {
            stream.Write(ErrorCode);
            // The count goes first, then each task. For two tasks the stream holds the error code,
            // then 2, then the two encoded tasks.
            stream.Write(TaskTypes.Count);
            foreach (TaskType taskType in TaskTypes)
                taskType.Encode(stream);
        }

        public void Decode(BinaryStream stream)
        {
            int errorCode;
            stream.Read(out errorCode);
            ErrorCode = errorCode;
            // Each element starts as a COMPOSED TaskType and is then decoded. Encode's
            // count-then-tasks layout and this ReadList call must stay in step.
            TaskTypes = stream.ReadList(s => { TaskType t = new TaskType(TaskType.TaskType_Type.COMPOSED); t.Decode(s); return t; });
        }

        public int ErrorCode { get; set; } = (int)ErrorCodes.ERROR;
        /// <summary>
        /// Replaced as a whole on Decode, so tasks from an earlier reply are not kept.
        /// </summary>
        public System.Collections.Generic.List<TaskType> TaskTypes { get; set; } = new System.Collections.Generic.List<TaskType>();
    }
}
