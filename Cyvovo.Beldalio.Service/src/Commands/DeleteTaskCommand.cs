/*
 * Builds a delete-task request together with its result, and both travel in one stream. Encode and
 * Decode each handle the base header first, then the command fields, then the result, so both
 * sides must keep that same order. Invoke hands the command to the strategy, which fills the same
 * result object that Result returns.
 */
using System;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// Deletes a task, its definition or its latest results, or restores a deleted task when Delete
    /// is false. Wire order: header, task GUID string, DeleteMode, Delete, then the result.
    /// </summary>
    public class DeleteTaskCommand : BeldalioCommandBase
    {
        /// <summary>
        /// The command owns this one instance: Decode refills it in place, so a reference taken
        /// from Result stays valid.
        /// </summary>
        private readonly DeleteTaskCommandResult m_result = new DeleteTaskCommandResult();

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
            get { return CommandIds.DELETE_TASK; }
        }

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            // The GUID travels as text, and Decode's new Guid throws if that text is not a GUID.
            stream.Write(TaskGUID.ToString());
            stream.Write(DeleteMode);
            stream.Write(Delete);
            m_result.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            stream.Read(out string taskGUIDText);
            TaskGUID = new Guid(taskGUIDText);
            stream.Read(out int deleteMode);
            DeleteMode = deleteMode;
            stream.Read(out bool delete);
            Delete = delete;
            m_result.Decode(stream);
        }

        public Guid TaskGUID { get; set; }
        public int DeleteMode { get; set; }
        /// <summary>
        /// Defaults to true, so a new command deletes unless it is set false to restore.
        /// </summary>
        public bool Delete { get; set; } = true;
    }

    /// <summary>
    /// Carries only an error code.
    /// </summary>
    public class DeleteTaskCommandResult : ICommandResult
    {
        public void Encode(BinaryStream stream)
        {
            stream.Write(ErrorCode);
        }

        public void Decode(BinaryStream stream)
        {
            stream.Read(out int errorCode);
            ErrorCode = errorCode;
        }

        /// <summary>
        /// Starts as ERROR (-1), so a result that was never decoded reads as a failure.
        /// </summary>
        public int ErrorCode { get; set; } = (int)ErrorCodes.ERROR;
    }
}
