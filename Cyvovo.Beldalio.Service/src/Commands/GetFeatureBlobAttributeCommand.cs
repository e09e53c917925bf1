using System;
using System.Linq;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// Get all the attributes from an object.
    /// </summary>
    public class GetFeatureBlobAttributeCommand : BeldalioCommandBase
    {
        private GetFeatureBlobAttributeCommandResult m_result;

        /// <summary>
        /// Constructor
        /// </summary>
        public GetFeatureBlobAttributeCommand()
        {
            // Create a command result.
            m_result = new GetFeatureBlobAttributeCommandResult();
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
            get { return CommandIds.GET_FEATURE_BLOB_ATTRIBUTE; }
        }

        public override void Encode(BinaryStream stream)
        {
            // first call the base class Encode method because it will encode
            // some crucial information.
            base.Encode(stream);

            // A null ObjectId or AttributeTypeIdList is passed straight to BinaryStream.Write;
            // what is written for null depends on that class.
            stream.Write(this.ObjectId);  // write the objectid
            stream.Write(this.AttributeTypeId);
            // Both the single ID and the list are always written, even though only one of them is
            // meant to be set.
            stream.Write(this.AttributeTypeIdList);
            m_result.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            // first call the base class Decode method because it will decode
            // some crucial information.
            base.Decode(stream);

            // The reads must follow the write order in Encode: string, long, string.
            long value;
            string s;
            stream.Read(out s);
            ObjectId = s;
            stream.Read(out value);
            this.AttributeTypeId = value;
            stream.Read(out s);
            this.AttributeTypeIdList = s;

            m_result.Decode(stream);
        }
		/// <summary>
		/// Containts the feature object id.
		/// </summary>
		public string ObjectId { get; set; }
        

		/// <summary>
		/// Containts the Attribute Type id to get back, only one of AttributeTypeId or AttributeTypeIdList should be set.
		/// </summary>
		public long AttributeTypeId { get; set; }

        /// <summary>
		/// Contains a comma sepeated list as a string of Attribute Type id:es to get back, it should be seperated by ','
		/// only one of AttributeTypeId or AttributeTypeIdList should be set.
        /// </summary>
        public string AttributeTypeIdList { get; set; }
    }
}
