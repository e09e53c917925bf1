using System.Linq;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// Get name, guid (unique) and phase from a task.
    /// </summary>
    public class GetFeatureNameGuidPhaseCommand : BeldalioCommandBase
    {
        private GetFeatureNameGuidPhaseCommandResult m_result;

        /// <summary>
        /// Constructor
        /// </summary>
        public GetFeatureNameGuidPhaseCommand()
        {
            // Create a command result.
            m_result = new GetFeatureNameGuidPhaseCommandResult();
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
            get { return CommandIds.GET_FEATURE_NAME_GUID_PHASE; }
        }

        public override void Encode(BinaryStream stream)
        {
            // first call the base class Encode method because it will encode
            // some crucial information.
            base.Encode(stream);

            // ObjectId is sent as a long; Decode reads it back with the matching long read.
            stream.Write(ObjectId);  // write the objectid
            m_result.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            // first call the base class Decode method because it will decode
            // some crucial information.
            base.Decode(stream);

            long value;
            stream.Read(out value);
            ObjectId = value;
            m_result.Decode(stream);
        }

		/// <summary>
		/// The feature Id.
		/// </summary>
		public long ObjectId { get; set; }

    } // GetFeatureNameGuidPhaseCommand
}
