using Cyvovo.Beldalio.Service.Streaming;
using System;

namespace Cyvovo.Beldalio.Service.LocationalAttributes
{
    /// <summary>
    /// Identifies a specific position on a netelement.
    /// </summary>
    public class PointExtent : LocationalAttributeBase
    {
        #region Constructors
        /// <summary>
        /// This tag makes CreateFromStream pick this class.
        /// </summary>
        public PointExtent() 
        {
            TypeOfExtent = ExtentType.POINT_EXTENT;
        }
        #endregion

        /// <summary>
        /// This parameter specifies where exacly on the netyelement the part is. Uses the linear parameter
        /// </summary>
        public double Position { get; set; }

        /// <summary>
        /// The net element that this part is placed on
        /// </summary>
        public int NetElementId { get; set; }

        /// <summary>
        /// Tells which way on the netelement this part concers.
        /// It is possible to leave it as unknown
        /// </summary>
        public DirectionEnum Direction { get; set; } = DirectionEnum.DIRECTION_NULL_T;


        /// <summary>
        /// Which side of the netelement this part is
        /// </summary>
        public SidePositionEnum SidePos { get; set; } = SidePositionEnum.SIDEPOS_NULL_T;


        /// <summary>
        /// Identifies the lane that this attribute refers to.
        /// </summary>
        public string Lane { get; set; }//Link to lane

        /// <summary>
        /// Station value of the position in the horizontal and/or vertical geometry.
        /// Default = -1
        /// </summary>
        public double Station { get; set; }

        /// <summary>
        /// This parameter specifies which alignment design curve (geometry) the network element has been duplicated from.
        /// If not set or not known, it is set to the GUID_EMPTY (all zeros)= Beldalio default horistontal or vertical geometry.
        /// GUID to an horizontal alignment will indicate all vertical alignments duplicated from.
        /// GUID to an vertical alignment will indicate all horizontal alignments duplicated from.
        /// </summary>
        public Guid AlignmentTaskGUID { get; set; }
        #region Methods
        // Encode a PointExtent object for transmission
        public override void Encode(BinaryStream stream)
        {
            // Wire order: tag, Position, NetElementId, Direction, SidePos, Lane, Station, GUID.
            // Unlike LineExtent, there is no height level and the GUID comes last.
            base.Encode(stream);
            stream.Write(Position);
            stream.Write(NetElementId);
            stream.Write((uint)Direction);
            stream.Write((uint)SidePos);
            // A null or empty Lane is sent as length 0 and comes back as an empty string.
            stream.Write(Lane);
            stream.Write(Station);
            stream.Write(AlignmentTaskGUID);
        }


        //Decode stream and fill self
        public override void Decode(BinaryStream stream)
        {
            // Base Decode reads nothing. The tag was consumed by CreateFromStream.
            base.Decode(stream);
            double d;
            stream.Read(out d);
            Position = d;
            int i;
            stream.Read(out i);
            NetElementId = i;
            uint ui;
            stream.Read(out ui);
            // The enum casts are not range-checked.
            Direction = (DirectionEnum)ui;
            stream.Read(out ui);
            SidePos = (SidePositionEnum)ui;
            string s;
            stream.Read(out s);
            Lane = s;
            stream.Read(out d);
            Station = d;
            Guid g;
            stream.Read(out g);
            AlignmentTaskGUID = g;
        }

        #endregion
    }
}
