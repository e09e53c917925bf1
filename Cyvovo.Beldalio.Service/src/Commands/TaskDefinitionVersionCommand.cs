/*
 * Asks for the version of a task definition or of its task-type definition and carries the reply.
 * After the header, the request holds Mode as a uint and the task GUID as text. The reply holds
 * the error code and the version as four ints, which Decode reads in one chain and rebuilds into a
 * System.Version.
 */
using System;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// Reads the version of a task definition or of its task-type definition, as Mode selects.
    /// Wire order: header, Mode, task GUID string, then the result.
    /// </summary>
    public class TaskDefinitionVersionCommand : BeldalioCommandBase
    {
        /// <summary>
        /// Values for Mode, typed uint like the property.
        /// </summary>
        public const uint MODE_TASK_DEFINITION = 0;
        public const uint MODE_TASK_TYPE_DEFINITION = 1;

        private readonly TaskDefinitionVersionCommandResult m_result = new TaskDefinitionVersionCommandResult();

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
            get { return CommandIds.TASK_DEFINITION_VERSION; }
        }

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            stream.Write(Mode);
            stream.Write(TaskGUID.ToString());
            m_result.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            stream.Read(out uint mode);
            Mode = mode;
            stream.Read(out string taskGUIDText);
            TaskGUID = new Guid(taskGUIDText);
            m_result.Decode(stream);
        }

        public uint Mode { get; set; }
        public Guid TaskGUID { get; set; }
    }

    /// <summary>
    /// The version as four ints, after the error code.
    /// </summary>
    public class TaskDefinitionVersionCommandResult : ICommandResult
    {
        public void Encode(BinaryStream stream)
        {
            stream.Write(ErrorCode);
            stream.Write(Version.Major);
            stream.Write(Version.Minor);
            stream.Write(Version.Build);
            stream.Write(Version.Revision);
        }

        public void Decode(BinaryStream stream)
        {
            stream.Read(out int errorCode);
            ErrorCode = errorCode;
            // Read returns the stream, which lets the four reads chain in Major, Minor, Build,
            // Revision order.
            stream.Read(out int major).Read(out int minor).Read(out int build).Read(out int revision);
            // The four-int Version constructor throws ArgumentOutOfRangeException on a negative
            // part. A Version built from fewer components reports -1 for Build or Revision, so set
            // all four before encoding.
            Version = new Version(major, minor, build, revision);
        }

        public int ErrorCode { get; set; } = (int)ErrorCodes.ERROR;
        public Version Version { get; set; } = new Version(0, 0, 0, 0);
    }
}
