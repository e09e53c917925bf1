/*
 * Serializes a command with no fields of its own, so after the base fields the stream holds only
 * the result, which carries a four-part version and an error code. The result is created in the
 * constructor and decoded in place, so Result returns the same object throughout. Invoke passes
 * the command to the invoker strategy.
 */
namespace Cyvovo.Beldalio.Service.Commands
{
    using Cyvovo.Beldalio.Service.Streaming;

    public class VersionNumberQuadriDllCommand : BeldalioCommandBase
    {
        private VersionNumberQuadriDllCommandResult m_result;

        public VersionNumberQuadriDllCommand()
        {
            m_result = new VersionNumberQuadriDllCommandResult();
        }

        public override void Invoke(ICommandInvokerStrategy invokerStrategy)
        {
            invokerStrategy.Invoke(this);
        }

        public override ICommandResult Result
        {
            get
            {
                return m_result;
            }
        }

        public override CommandIds CommandId
        {
            get
            {
                return CommandIds.VERSION_NUMBER_QUADRIDLL;
            }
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
