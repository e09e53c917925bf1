/*
 * Registers a task template by sending four strings after the base header and reading back a reply
 * that holds only an error code. Encode and Decode walk the same four fields in the same order,
 * then pass the stream to the shared result instance, so request and reply travel in one stream.
 * Config starts as "Default"; the other three strings start null until a caller sets them.
 */
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// Registers a task template: the sub-folders of the source folder become the template folder
    /// of a config. Wire order: header, TaskTypeTag, Config, TemplateFolderName, TemplateSourceFolder,
    /// then the result.
    /// </summary>
    public class RegisterTaskTemplateCommand : BeldalioCommandBase
    {
        private readonly RegisterTaskTemplateCommandResult m_result = new RegisterTaskTemplateCommandResult();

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
            get { return CommandIds.REGISTER_TASK_TEMPLATE; }
        }

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            // The field order here is the wire contract. Decode reads TaskTypeTag, Config,
            // TemplateFolderName and TemplateSourceFolder in this same sequence.
            stream.Write(TaskTypeTag);
            stream.Write(Config);
            stream.Write(TemplateFolderName);
            stream.Write(TemplateSourceFolder);
            m_result.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            stream.Read(out string taskTypeTag);
            TaskTypeTag = taskTypeTag;
            stream.Read(out string config);
            Config = config;
            stream.Read(out string templateFolderName);
            TemplateFolderName = templateFolderName;
            stream.Read(out string templateSourceFolder);
            TemplateSourceFolder = templateSourceFolder;
            // The result is decoded last, after all four request strings have been consumed.
            m_result.Decode(stream);
        }

        public string TaskTypeTag { get; set; }
        /// <summary>
        /// Decode overwrites this default with whatever string the stream carries.
        /// </summary>
        public string Config { get; set; } = "Default";
        public string TemplateFolderName { get; set; }
        public string TemplateSourceFolder { get; set; }
    }

    /// <summary>
    /// Only the error code is on the wire. It starts as ERROR, so a request that got no reply reads
    /// as failed.
    /// </summary>
    public class RegisterTaskTemplateCommandResult : ICommandResult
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
