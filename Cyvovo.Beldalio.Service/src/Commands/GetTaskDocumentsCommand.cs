/*
 * Asks for the documents stored with one task and carries the reply in the same object. The task
 * id crosses the wire as its GUID text and is parsed back with the Guid constructor. The result
 * holds the error code followed by a list of name/content pairs, and after Decode that list is
 * never null.
 */
using System;
using System.Collections.Generic;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// Reads the documents stored with a task. Wire order: header, task GUID string, then the result.
    /// </summary>
    public class GetTaskDocumentsCommand : BeldalioCommandBase
    {
        private readonly GetTaskDocumentsCommandResult m_result = new GetTaskDocumentsCommandResult();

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
            get { return CommandIds.GET_TASK_DOCUMENTS; }
        }

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            // Guid.ToString() gives the hyphenated 36-character form, which new Guid(string) in
            // Decode accepts.
            stream.Write(TaskGUID.ToString());
            m_result.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            stream.Read(out string taskGUIDText);
            // new Guid(string) throws FormatException on text that is not a GUID, which stops the
            // decode before the result is read.
            TaskGUID = new Guid(taskGUIDText);
            m_result.Decode(stream);
        }

        public Guid TaskGUID { get; set; }
    }

    /// <summary>
    /// Each document as its name and its content in Base64, after the error code.
    /// </summary>
    public class GetTaskDocumentsCommandResult : ICommandResult
    {
        public void Encode(BinaryStream stream)
        {
            stream.Write(ErrorCode);
            stream.Write(Documents);
        }

        public void Decode(BinaryStream stream)
        {
            stream.Read(out int errorCode);
            ErrorCode = errorCode;
            List<KeyValuePair<string, string>> documents = null;
            // If Read leaves the list null, the next line replaces it with an empty list, so
            // callers can enumerate Documents without a null check.
            stream.Read(ref documents);
            Documents = documents ?? new List<KeyValuePair<string, string>>();
        }

        public int ErrorCode { get; set; } = (int)ErrorCodes.ERROR;
        public List<KeyValuePair<string, string>> Documents { get; set; } = new List<KeyValuePair<string, string>>();
    }
}
