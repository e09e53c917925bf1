/*
 * Defines a command with no fields beyond the base ones; the stream holds the base fields followed
 * by the result, and Decode reads them back in that order.
 */
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
	public class GetCompareThresholdValuesCommand : BeldalioCommandBase
	{
		private GetCompareThresholdValuesCommandResult m_result = new GetCompareThresholdValuesCommandResult();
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
			get { return CommandIds.GET_COMPARE_THRESHOLD_VALUES; }
		}

		public override void Encode(BinaryStream stream)
		{
			base.Encode(stream);
			// The only payload after the base fields is the result itself.
			m_result.Encode(stream);
		}

		public override void Decode(BinaryStream stream)
		{
			base.Decode(stream);
			m_result.Decode(stream);
		}
	}
}
