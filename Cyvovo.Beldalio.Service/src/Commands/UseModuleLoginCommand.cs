/*
 * Serializes a command that has no fields of its own, so after the base fields the stream holds
 * only the result's error code. Invoke passes the command to the invoker strategy. Result returns
 * the single result instance, which Decode fills in place.
 */
namespace Cyvovo.Beldalio.Service.Commands
{
    using Cyvovo.Beldalio.Service.Streaming;

    public class UseModuleLoginCommand : BeldalioCommandBase
    {
        private UseModuleLoginCommandResult m_result = new UseModuleLoginCommandResult();
        
        public UseModuleLoginCommand()
        {
        }
        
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
            get { return CommandIds.USE_MODULE_LOGIN; }
        }

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);

            m_result.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);

            m_result.Decode(stream);
        }

    }
}
