/*
 * Serializes a command with no fields of its own, so after the base fields the stream holds only
 * the result, whose invalid-feature count and error code Decode fills in place. Invoke passes the
 * command to the invoker strategy.
 */
namespace Cyvovo.Beldalio.Service.Commands
{
    using Cyvovo.Beldalio.Service.Streaming;

    public class ValidateProjectCommand: BeldalioCommandBase
    {
        private ValidateProjectCommandResult m_result = new ValidateProjectCommandResult();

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
            get { return CommandIds.VALIDATE_PROJECT; }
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
