using System;
using System.Linq;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// Class that creates a csv file of selected features from a task.
    /// </summary>
	public class GetFeaturesAssociatedToFeatureCommand : BeldalioCommandBase
    {
		private GetFeaturesAssociatedToFeatureCommandResult m_result = new GetFeaturesAssociatedToFeatureCommandResult();

		/// <summary>
		/// Constructor
		/// </summary>
		public GetFeaturesAssociatedToFeatureCommand()
        {
			this.FeatureId = 0;
			// 0xFF (255) is the default filter that is sent when the caller sets no other value.
			this.AffiliationTypeFilter = 0xFF;
		}

		/// <summary>
		/// Invokes the actual command command by using the invoker strategy.
		/// </summary>
		/// <param name="invokerStrategy">The strategy to use when 
		/// invoking the actual command on the respective side. That is,
		/// on the client or server side.</param>
		public override void Invoke(ICommandInvokerStrategy invokerStrategy)
		{
			invokerStrategy.Invoke(this);
		}

		/// <summary>
		/// Gets the command result. That is the final result of our
		/// command.
		/// </summary>
		public override ICommandResult Result
		{
			get { return m_result; }
		}

		public override CommandIds CommandId
		{
			get { return CommandIds.GET_FEATURES_ASSOCIATED_TO_FEATURE; }
		}

        public override void Encode(BinaryStream stream)
        {
            // first call the base class Encode method because it will encode
            // some crucial information.
            base.Encode(stream);

            // FeatureId is written as a long and the filter as an int; Decode reads them in that
            // order and with those widths.
            stream.Write(this.FeatureId);
			stream.Write(this.AffiliationTypeFilter);
			m_result.Encode(stream);
		}

		public override void Decode(BinaryStream stream)
        {
            // first call the base class Decode method because it will decode
            // some crucial information.
            base.Decode(stream);

			Int32 val = 0;
			Int64 nVal = 0;
            stream.Read(out nVal);
            this.FeatureId = nVal;
			stream.Read(out val);
			this.AffiliationTypeFilter = val;
			m_result.Decode(stream);
        }

        public long FeatureId { get; set; }

		public Int32 AffiliationTypeFilter { get; set; }

    }
}
