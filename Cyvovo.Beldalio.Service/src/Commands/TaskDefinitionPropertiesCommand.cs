/*
 * Reads or writes a task's name/value properties, with Mode choosing the direction. The request
 * carries the header, Mode as an int, the task GUID as text, a property list and a reserved int.
 * The reply carries the error code and its own property list. Both lists are read through Read(ref
 * ...) and fall back to an empty list when left null, so Decode never exposes a null list.
 */
using System;
using System.Collections.Generic;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// Reads (Mode 0) or writes (Mode 2) the name/value properties of a task. Wire order: header,
    /// Mode, task GUID string, Properties, Reserved, then the result.
    /// </summary>
    public class TaskDefinitionPropertiesCommand : BeldalioCommandBase
    {
        private readonly TaskDefinitionPropertiesCommandResult m_result = new TaskDefinitionPropertiesCommandResult();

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
            get { return CommandIds.TASK_DEFINITION_PROPERTIES; }
        }

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            // Mode is an int here, unlike the uint Mode of the other mode-based commands. The
            // reading side must use the int read to stay aligned.
            stream.Write(Mode);
            stream.Write(TaskGUID.ToString());
            stream.Write(Properties);
            // Reserved keeps its slot in the layout. Dropping it would shift the result for the
            // reading side.
            stream.Write(Reserved);
            m_result.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            stream.Read(out int mode);
            Mode = mode;
            stream.Read(out string taskGUIDText);
            TaskGUID = new Guid(taskGUIDText);
            // Starts null, so if Read assigns nothing the fallback on the line after next yields
            // an empty list.
            List<KeyValuePair<string, string>> properties = null;
            stream.Read(ref properties);
            Properties = properties ?? new List<KeyValuePair<string, string>>();
            stream.Read(out int reserved);
            Reserved = reserved;
            m_result.Decode(stream);
        }

        public int Mode { get; set; }
        public Guid TaskGUID { get; set; }
        public List<KeyValuePair<string, string>> Properties { get; set; } = new List<KeyValuePair<string, string>>();
        public int Reserved { get; set; }
    }

    /// <summary>
    /// The properties read, after the error code.
    /// </summary>
    public class TaskDefinitionPropertiesCommandResult : ICommandResult
    {
        public void Encode(BinaryStream stream)
        {
            stream.Write(ErrorCode);
            // The reply's property list, kept apart from the request's Properties on the command.
            stream.Write(Properties);
        }

        public void Decode(BinaryStream stream)
        {
            stream.Read(out int errorCode);
            ErrorCode = errorCode;
            List<KeyValuePair<string, string>> properties = null;
            // Same null fallback as the request side: Properties is an empty list whenever Read
            // leaves it null.
            stream.Read(ref properties);
            Properties = properties ?? new List<KeyValuePair<string, string>>();
        }

        public int ErrorCode { get; set; } = (int)ErrorCodes.ERROR;
        public List<KeyValuePair<string, string>> Properties { get; set; } = new List<KeyValuePair<string, string>>();
    }
}
