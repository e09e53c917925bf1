/*
 * Packs a quantities request and its reply into one stream. Encode writes the base header, the
 * mode, the feature id list and the location query, then appends the result. Decode reads the same
 * fields back in exactly that order before filling the shared result. The location query is
 * written whatever the mode, so the layout never depends on Mode.
 */
using System.Collections.Generic;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// Computes the quantities of features, in total or within a location, as Mode selects. Wire
    /// order: header, Mode, the encoded feature ids, Location, then the result.
    /// </summary>
    public class GetQuantitiesCommand : BeldalioCommandBase
    {
        /// <summary>
        /// Values for Mode. They are uint like the property, so comparisons and the wire type
        /// match.
        /// </summary>
        public const uint MODE_TOTAL = 0;
        public const uint MODE_LOCATION = 1;

        private readonly GetQuantitiesCommandResult m_result = new GetQuantitiesCommandResult();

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
            get { return CommandIds.GET_QUANTITIES; }
        }

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            stream.Write(Mode);
            stream.WriteList(FeatureIds);
            // The location query is always written. Only its own encoded length separates the
            // feature ids from the result, so LocationQuery's Encode and Decode must agree.
            Location.Encode(stream);
            m_result.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            stream.Read(out uint mode);
            Mode = mode;
            FeatureIds = stream.ReadStringList();
            // A new LocationQuery replaces the old one before decoding, so a reused command keeps
            // no fields from an earlier decode.
            Location = new LocationQuery();
            Location.Decode(stream);
            m_result.Decode(stream);
        }

        public uint Mode { get; set; }
        public List<string> FeatureIds { get; set; } = new List<string>();
        public LocationQuery Location { get; set; } = new LocationQuery();
    }

    /// <summary>
    /// One quantity value per feature, after the error code.
    /// </summary>
    public class GetQuantitiesCommandResult : ICommandResult
    {
        public void Encode(BinaryStream stream)
        {
            stream.Write(ErrorCode);
            stream.WriteList(Quantities);
        }

        public void Decode(BinaryStream stream)
        {
            stream.Read(out int errorCode);
            ErrorCode = errorCode;
            // The list is reassigned from ReadList rather than appended to, so entries from an
            // earlier reply are dropped.
            Quantities = stream.ReadList<QuantityValue>();
        }

        public int ErrorCode { get; set; } = (int)ErrorCodes.ERROR;
        public List<QuantityValue> Quantities { get; set; } = new List<QuantityValue>();
    }
}
