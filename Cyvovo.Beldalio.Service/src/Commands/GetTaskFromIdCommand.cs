/*
 * Requests one task by GUID, optionally with its child tasks, and carries the reply. Encode writes
 * the header, the GUID text and the flag before the result. Decode must read them in the same
 * order because the stream has no field markers. The result pairs the error code with a TaskType
 * that is decoded into the existing instance.
 */
using System;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// Reads the task of a GUID, with its child tasks when GetChildren is set. Wire order: header,
    /// task GUID string, GetChildren, then the result. Not found is -6.
    /// </summary>
    public class GetTaskFromIdCommand : BeldalioCommandBase
    {
        private readonly GetTaskFromIdCommandResult m_result = new GetTaskFromIdCommandResult();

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
            get { return CommandIds.GET_TASK_FROM_ID; }
        }

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            stream.Write(TaskGUID.ToString());
            stream.Write(GetChildren);
            m_result.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            string guid;
            bool getChildren;
            // The reads follow Encode's order: the GUID text first, then the GetChildren flag,
            // then the result.
            stream.Read(out guid);
            TaskGUID = new Guid(guid);
            stream.Read(out getChildren);
            GetChildren = getChildren;
            m_result.Decode(stream);
        }

        public Guid TaskGUID { get; set; }
        public bool GetChildren { get; set; }
    }

    /// <summary>
    /// The task found, after the error code.
    /// </summary>
    public class GetTaskFromIdCommandResult : ICommandResult
    {
        public void Encode(BinaryStream stream)
        {
            stream.Write(ErrorCode);
            ResultTaskType.Encode(stream);
        }

        public void Decode(BinaryStream stream)
        {
            int errorCode;
            stream.Read(out errorCode);
            ErrorCode = errorCode;
            // Decodes into the existing ResultTaskType rather than creating a new one. The
            // instance from the initializer, or one a caller assigned, is reused.
            ResultTaskType.Decode(stream);
        }

        public int ErrorCode { get; set; } = (int)ErrorCodes.ERROR;
        /// <summary>
        /// Starts as a COMPOSED TaskType so that Encode and Decode have an instance to work on
        /// before any reply arrives.
        /// </summary>
        public TaskType ResultTaskType { get; set; } = new TaskType(TaskType.TaskType_Type.COMPOSED);
    }
}
