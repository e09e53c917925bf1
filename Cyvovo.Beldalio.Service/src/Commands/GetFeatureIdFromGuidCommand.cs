using System;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// Convert a Guid to a FeatureId.
    /// </summary>
    public class GetFeatureIdFromGuidCommand : BeldalioCommandBase
    {
        private GetFeatureIdFromGuidCommandResult m_result;

        /// <summary>
        /// Constructor
        /// </summary>
        public GetFeatureIdFromGuidCommand()
        {
            m_result = new GetFeatureIdFromGuidCommandResult();
            FeatureGuid = Guid.Empty;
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
            get { return CommandIds.GET_FEATURE_ID_FROM_GUID; }
        }

        public override void Encode(BinaryStream stream)
        {
            // first call the base class Encode method because it will encode
            // some crucial information.
            base.Encode(stream);
			
            // An empty GUID is written as its all-zero text form and parses back the same way.
            stream.Write(this.FeatureGuid.ToString());
            m_result.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            // first call the base class Decode method because it will decode
            // some crucial information.
            base.Decode(stream);

			String value;
			stream.Read( out value );
			// new Guid throws if the text is not a valid GUID.
			this.FeatureGuid = new Guid( value );
            m_result.Decode(stream);
        }

		/// <summary>
		/// The Beldalio object Guid.
		/// </summary>
		public Guid FeatureGuid { get; set; }

		};


}
