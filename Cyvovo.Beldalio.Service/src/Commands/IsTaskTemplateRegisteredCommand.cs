/*
 * Carries a request asking whether a task template is registered, identified by a type tag, a
 * config name and a folder name, together with its reply. Invoke hands the command to a strategy.
 * Encode and Decode move the three strings and then the result through a BinaryStream in one fixed
 * order.
 */
using System;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    public class IsTaskTemplateRegisteredCommand : BeldalioCommandBase
    {
        #region API
        /// <summary>
        /// Defaults to "Default", so a command built without setting it still sends a name; Decode
        /// overwrites it.
        /// </summary>
        public string Config { get; set; } = "Default";

        public string TaskTypeTag { get; set; }
        public string TemplateFolderName { get; set; }

        public override void Invoke(ICommandInvokerStrategy invokerStrategy)
        {
            if (invokerStrategy == null) throw new ArgumentNullException(nameof(invokerStrategy));

            invokerStrategy.Invoke(this);
        }

        public override CommandIds CommandId => CommandIds.IS_TASK_TEMPLATE_REGISTERED;

        public override void Encode(BinaryStream stream)
        {
            if (stream == null) throw new ArgumentNullException(nameof(stream));

            base.Encode(stream);
            // Wire order is tag, config, folder, which differs from declaration order; Decode must
            // read them in this same order.
            stream.Write(this.TaskTypeTag);
            stream.Write(this.Config);
            stream.Write(this.TemplateFolderName);
            this.Result.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            if (stream == null) throw new ArgumentNullException(nameof(stream));

            base.Decode(stream);
            string s;
            stream.Read(out s);
            this.TaskTypeTag = s;
            stream.Read(out s);
            this.Config = s;
            stream.Read(out s);
            this.TemplateFolderName = s;
            this.Result.Decode(stream);
        }

        public override ICommandResult Result { get; } = new IsTaskTemplateRegisteredCommandResult();
        #endregion
    }
}
