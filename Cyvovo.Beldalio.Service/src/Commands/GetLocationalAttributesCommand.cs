/*
 * Sends a list of feature ids and receives, for each feature, its locational attributes. Encode
 * writes the header, the id list and the result, and Decode reads them in the same order. The
 * result pairs each FeatureId with its attribute list, and decoding builds each attribute through
 * LocationalAttributeBase.CreateFromStream.
 */
using System;
using System.Collections.Generic;
using Cyvovo.Beldalio.Service.LocationalAttributes;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// Reads the locational attributes of features. Wire order: header, the feature ids, then the
    /// result.
    /// </summary>
    public class GetLocationalAttributesCommand : BeldalioCommandBase
    {
        private readonly GetLocationalAttributesCommandResult m_result = new GetLocationalAttributesCommandResult();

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
            get { return CommandIds.GET_LOCATIONAL_ATTRIBUTES_COMMAND; }
        }

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            stream.WriteList(FeatureIds);
            m_result.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            FeatureIds = stream.ReadList<FeatureId>();
            m_result.Decode(stream);
        }

        public List<FeatureId> FeatureIds { get; set; } = new List<FeatureId>();
    }

    /// <summary>
    /// Per feature its id and its locational attributes, in the layout of
    /// SetLocationalAttributesCommand's list, after the error code.
    /// </summary>
    public class GetLocationalAttributesCommandResult : ICommandResult
    {
        public void Encode(BinaryStream stream)
        {
            stream.Write(ErrorCode);
            // The outer count is written by hand, then each feature id followed by its attribute
            // list, matching what the ReadList call in Decode consumes.
            stream.Write(LocationalAttributes.Count);
            foreach (Tuple<FeatureId, List<LocationalAttributeBase>> attribute in LocationalAttributes)
            {
                attribute.Item1.Encode(stream);
                stream.WriteList(attribute.Item2);
            }
        }

        public void Decode(BinaryStream stream)
        {
            stream.Read(out int errorCode);
            ErrorCode = errorCode;
            LocationalAttributes = stream.ReadList(s =>
            {
                FeatureId featureId = new FeatureId();
                featureId.Decode(s);
                List<LocationalAttributeBase> attributes = s.ReadList(LocationalAttributeBase.CreateFromStream);
                // Entries for which CreateFromStream returned null are dropped, so a list can come
                // back shorter than it was sent. For example, three attributes written with one
                // yielding null decode as two, and re-encoding then writes two.
                attributes.RemoveAll(a => a == null);
                return Tuple.Create(featureId, attributes);
            });
        }

        public int ErrorCode { get; set; } = (int)ErrorCodes.ERROR;
        /// <summary>
        /// A list of tuples, so the same feature id may appear more than once, and the order
        /// follows the stream.
        /// </summary>
        public List<Tuple<FeatureId, List<LocationalAttributeBase>>> LocationalAttributes { get; set; } = new List<Tuple<FeatureId, List<LocationalAttributeBase>>>();
    }
}
