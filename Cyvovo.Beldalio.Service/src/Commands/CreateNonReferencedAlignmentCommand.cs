/*
 * Packs everything needed to create an alignment task under an owner task, and the reply naming
 * the created task. The request holds a name, key/value attributes, horizontal and vertical
 * element lists, an update mode and a parent definition string. Encode and Decode follow one fixed
 * field order with the result last, so any new field has to be added at the same position in both.
 */
using System;
using System.Collections.Generic;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// Creates an alignment task that no ref link references, owned by a conversion-file task. Wire
    /// order: header, owner task GUID string, TaskName, Attributes, Horizontal, Vertical, UpdateMode,
    /// TaskDefinitionParent, then the result.
    /// </summary>
    public class CreateNonReferencedAlignmentCommand : BeldalioCommandBase
    {
        private readonly CreateNonReferencedAlignmentCommandResult m_result = new CreateNonReferencedAlignmentCommandResult();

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
            get { return CommandIds.CREATE_NONREFERENCED_ALIGNMENT; }
        }

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            // The owner GUID is written as text with ToString and parsed back with new Guid in
            // Decode, so both ends must use the same string form.
            stream.Write(OwnerTaskGUID.ToString());
            stream.Write(TaskName);
            stream.Write(Attributes);
            stream.WriteList(Horizontal);
            stream.WriteList(Vertical);
            stream.Write(UpdateMode);
            stream.Write(TaskDefinitionParent);
            m_result.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            stream.Read(out string ownerTaskGUIDText);
            OwnerTaskGUID = new Guid(ownerTaskGUIDText);
            stream.Read(out string taskName);
            TaskName = taskName;
            // Read fills the list through ref. Starting from null and falling back to an empty
            // list keeps Attributes non-null after Decode, even when the stream yields no list.
            List<KeyValuePair<string, string>> attributes = null;
            stream.Read(ref attributes);
            Attributes = attributes ?? new List<KeyValuePair<string, string>>();
            // Horizontal and Vertical are replaced by newly read lists, dropping any elements set
            // before Decode.
            Horizontal = stream.ReadList<HorizontalAlignmentElement>();
            Vertical = stream.ReadList<VerticalAlignmentElement>();
            stream.Read(out int updateMode);
            UpdateMode = updateMode;
            stream.Read(out string taskDefinitionParent);
            TaskDefinitionParent = taskDefinitionParent;
            m_result.Decode(stream);
        }

        public Guid OwnerTaskGUID { get; set; }
        public string TaskName { get; set; }
        /// <summary>
        /// Attributes is a list of pairs, so repeated keys and their order are kept as given.
        /// </summary>
        public List<KeyValuePair<string, string>> Attributes { get; set; } = new List<KeyValuePair<string, string>>();
        public List<HorizontalAlignmentElement> Horizontal { get; set; } = new List<HorizontalAlignmentElement>();
        public List<VerticalAlignmentElement> Vertical { get; set; } = new List<VerticalAlignmentElement>();
        public int UpdateMode { get; set; }
        public string TaskDefinitionParent { get; set; }
    }

    /// <summary>
    /// The GUID and name of the created task, after the error code.
    /// </summary>
    public class CreateNonReferencedAlignmentCommandResult : ICommandResult
    {
        public void Encode(BinaryStream stream)
        {
            stream.Write(ErrorCode);
            // The created task's GUID goes out as text, as in the request, and Decode parses it
            // back with new Guid.
            stream.Write(AlignmentTaskGUID.ToString());
            stream.Write(TaskName);
        }

        public void Decode(BinaryStream stream)
        {
            stream.Read(out int errorCode);
            ErrorCode = errorCode;
            stream.Read(out string alignmentTaskGUIDText);
            AlignmentTaskGUID = new Guid(alignmentTaskGUIDText);
            stream.Read(out string taskName);
            TaskName = taskName;
        }

        /// <summary>
        /// ERROR (-1) until a decode or the handler sets it.
        /// </summary>
        public int ErrorCode { get; set; } = (int)ErrorCodes.ERROR;
        public Guid AlignmentTaskGUID { get; set; }
        public string TaskName { get; set; }
    }
}
