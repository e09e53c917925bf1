/*
 * Carries a request to create a folder, given its name and parent folder id, and the reply with
 * the new folder's id. Encode writes the header, the name, the parent id and the result. Decode
 * reads them back in the same order into the same result object.
 */
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// Creates a task folder under a parent folder (0 for the top level). Wire order: header,
    /// FolderName, ParentFolderId, then the result.
    /// </summary>
    public class CreateTaskFolderCommand : BeldalioCommandBase
    {
        private readonly CreateTaskFolderCommandResult m_result = new CreateTaskFolderCommandResult();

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
            get { return CommandIds.CREATE_TASK_FOLDER; }
        }

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            stream.Write(FolderName);
            stream.Write(ParentFolderId);
            m_result.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            stream.Read(out string folderName);
            FolderName = folderName;
            stream.Read(out int parentFolderId);
            ParentFolderId = parentFolderId;
            // Decode fills the existing result object, so a reference taken from Result earlier
            // sees the decoded values.
            m_result.Decode(stream);
        }

        public string FolderName { get; set; }
        public int ParentFolderId { get; set; }
    }

    /// <summary>
    /// The id of the new folder, after the error code.
    /// </summary>
    public class CreateTaskFolderCommandResult : ICommandResult
    {
        public void Encode(BinaryStream stream)
        {
            stream.Write(ErrorCode);
            // FolderId follows the error code and is written even when the code reports a failure.
            stream.Write(FolderId);
        }

        public void Decode(BinaryStream stream)
        {
            stream.Read(out int errorCode);
            ErrorCode = errorCode;
            stream.Read(out int folderId);
            FolderId = folderId;
        }

        /// <summary>
        /// ERROR (-1) until decoded or set; FolderId stays 0 until then.
        /// </summary>
        public int ErrorCode { get; set; } = (int)ErrorCodes.ERROR;
        public int FolderId { get; set; }
    }
}
