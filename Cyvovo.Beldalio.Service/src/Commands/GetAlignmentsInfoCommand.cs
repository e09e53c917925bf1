/*
 * Serializes a request for alignment information: the base header followed directly by the
 * embedded result. Encode and Decode use the same order, so the result's record list and error
 * code travel inside the command's own encoding.
 */
using Cyvovo.Beldalio.Service.Streaming;
using System.ServiceModel;

namespace Cyvovo.Beldalio.Service.Commands
{
    public class GetAlignmentsInfoCommand : BeldalioCommandBase
    {
        /// <summary>
        /// Passing this from the derived class lets the strategy's overload resolution see the
        /// concrete command type.
        /// </summary>
        public override void Invoke(ICommandInvokerStrategy invokerStrategy)
        {
            invokerStrategy.Invoke(this);
        }

        GetAlignmentsInfoCommandResult m_result = new GetAlignmentsInfoCommandResult();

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
                return CommandIds.GET_ALIGNMENTSINFO;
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
