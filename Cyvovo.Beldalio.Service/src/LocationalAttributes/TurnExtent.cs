using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.LocationalAttributes
{
    /// <summary>
    /// Identifies a turn at a crossing. This turn is Defined by giving the net element to drive from, the via and the to net elements.
    /// </summary>
    public class TurnExtent : LocationalAttributeBase
    {

  
        #region Constructors
        /// <summary>
        /// This tag makes CreateFromStream pick this class.
        /// </summary>
        public TurnExtent() 
        {
            TypeOfExtent = ExtentType.TURN_EXTENT;
        }

        #endregion

        /// <summary>
        /// The net element that the turn start at
        /// </summary>
        public int FromNetElementId { get; set; }

        /// <summary>
        /// This parameter specifies where exacly on the from netelement the turn begin. Uses the linear parameter
        /// </summary>
        public double FromPosition { get; set; }

        /// <summary>
        /// The middle net element in the turn
        /// </summary>
        public int ViaNetElementId { get; set; }

        /// <summary>
        /// The last net element in the turn.
        /// </summary>
        public int ToNetElementId { get; set; }


        /// <summary>
        /// This parameter specifies where exacly on the to netelement the turn end. Uses the linear parameter
        /// </summary>
        public double ToPosition { get; set; }

        #region Methods
        // Encode a TurnExtent object for transmission
        public override void Encode(BinaryStream stream)
        {
            // Wire order: FromNetElementId, FromPosition, ViaNetElementId, ToNetElementId,
            // ToPosition. Ints and doubles interleave, and the via element has no position.
            base.Encode(stream);
            stream.Write(FromNetElementId);
            stream.Write(FromPosition);
            stream.Write(ViaNetElementId);
            stream.Write(ToNetElementId);
            stream.Write(ToPosition);
        }


        //Decode stream and fill self
        public override void Decode(BinaryStream stream)
        {
            // Reads in the same order as Encode. Swapping any two reads misaligns every later
            // value.
            base.Decode(stream);
            int i;
            stream.Read(out i);
            FromNetElementId = i;
            double d;
            stream.Read(out d);
            FromPosition = d;
            stream.Read(out i);
            ViaNetElementId = i;
            stream.Read(out i);
            ToNetElementId = i;
            stream.Read(out d);
            ToPosition = d;
        }

        #endregion
    }
}
