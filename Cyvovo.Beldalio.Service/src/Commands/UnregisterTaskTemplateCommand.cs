/*
 * Serializes a request made of three strings (TaskTypeTag, Config and TemplateFolderName),
 * followed by its result, and hands itself to an invoker strategy. Invoke, Encode and Decode each
 * reject a null argument with ArgumentNullException before doing anything else. Encode and Decode
 * handle the base fields, the three strings and the result in the same order.
 */
namespace Cyvovo.Beldalio.Service.Commands
{
    using System;
    
    using Cyvovo.Beldalio.Service.Streaming;

    public class UnregisterTaskTemplateCommand : BeldalioCommandBase
    {
        #region ICommand

        public override void Invoke(ICommandInvokerStrategy invokerStrategy)
        {
            if (invokerStrategy == null)
                throw new ArgumentNullException("invokerStrategy");
            invokerStrategy.Invoke(this);
        }

        public  override CommandIds CommandId
        { 
            get { return CommandIds.UNREGISTER_TASK_TEMPLATE; }
        }

        public override void Encode(BinaryStream stream)
        {
            if(stream == null)
                throw new ArgumentNullException("stream");
            
            base.Encode(stream);
            
            stream.Write(TaskTypeTag);
            stream.Write(Config);
            stream.Write(TemplateFolderName);
            Result.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            if(stream == null)
                throw new ArgumentNullException("stream");
            
            base.Decode(stream);
            
            string tempValue;
            stream.Read(out tempValue);
            TaskTypeTag = tempValue;
            stream.Read(out tempValue);
            Config = tempValue;
            stream.Read(out tempValue);
            TemplateFolderName = tempValue;

            Result.Decode(stream);
        }

        #endregion
        
        #region Public Properties
        
        public string TaskTypeTag { get; set; }
        /// <summary>
        /// Config is "Default" unless it is set or decoded, so a new command sends that value.
        /// </summary>
        public string Config { get; set; } = "Default";
        public string TemplateFolderName { get; set; }
        /// <summary>
        /// A get-only auto property fixed at construction, and Decode fills this same instance in
        /// place.
        /// </summary>
        public override ICommandResult Result { get; } = new UnregisterTaskTemplateCommandResult();
        
        #endregion        
    }
}
