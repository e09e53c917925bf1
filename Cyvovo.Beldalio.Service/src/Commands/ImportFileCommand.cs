/*
 * Requests that a named file be imported into a task and carries a reply that is only an error
 * code. The request writes the header, the task GUID as text and three strings. Decode reads them
 * back in that order before the result. Invoke discards the strategy's bool, so callers learn the
 * outcome only from the result's ErrorCode.
 */
using System;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// Imports a file into a task, with an optional format and version. Wire order: header, task
    /// GUID string, FileName, Format, FileVersion, then the result.
    /// </summary>
    public class ImportFileCommand : BeldalioCommandBase
    {
        private readonly ImportFileCommandResult m_result = new ImportFileCommandResult();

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
            get { return CommandIds.IMPORT_FILE; }
        }

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            // The GUID goes out as text. Decode parses it with new Guid(string), which throws
            // FormatException on malformed text.
            stream.Write(TaskGUID.ToString());
            stream.Write(FileName);
            // Format precedes FileVersion; both are strings, and Decode reads them in the same
            // sequence.
            stream.Write(Format);
            stream.Write(FileVersion);
            m_result.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            stream.Read(out string taskGUIDText);
            TaskGUID = new Guid(taskGUIDText);
            stream.Read(out string fileName);
            FileName = fileName;
            stream.Read(out string format);
            Format = format;
            stream.Read(out string fileVersion);
            FileVersion = fileVersion;
            // The result comes after all three strings. Reading it any earlier would take request
            // bytes as the error code.
            m_result.Decode(stream);
        }

        public Guid TaskGUID { get; set; }
        public string FileName { get; set; }
        public string Format { get; set; }
        public string FileVersion { get; set; }
    }

    /// <summary>
    /// Carries only ErrorCode, which stays ERROR until a reply is decoded into it.
    /// </summary>
    public class ImportFileCommandResult : ICommandResult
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

        public int ErrorCode { get; set; } = (int)ErrorCodes.ERROR;
    }
}
