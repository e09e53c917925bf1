using Cyvovo.Beldalio.Service.Streaming;
using System;

namespace Cyvovo.Beldalio.Service.LocationalAttributes
{
    /// <summary>
    /// Identifies a specific part of a linear netelement (road element).
    /// </summary>
    public class LineExtent : LocationalAttributeBase
    {
        #region Constructors

        /// <summary>
        /// This tag is what base Encode writes first. CreateFromStream uses it to choose this
        /// class.
        /// </summary>
        public LineExtent() 
        {
            TypeOfExtent = ExtentType.LINE_EXTENT;
        }

        #endregion

        /// <summary>
        /// This parameter specifies where the part begins. Uses the linear parameter
        /// </summary>
        public double StartPosition { get; set; }

        /// <summary>
        /// This parameter specifies where the part end. Uses the linear parameter
        /// </summary>
        public double EndPosition { get; set; }

        /// <summary>
        /// Tells which way on the netelement this part concers. You normaly putt the start point witch the lower number.
        /// </summary>
        public DirectionEnum Direction { get; set; } = DirectionEnum.WITH_T;

        /// <summary>
        /// Which side of the netelement this part is
        /// </summary>
        public SidePositionEnum SidePos { get; set; } = SidePositionEnum.SIDEPOS_NULL_T;

        /// <summary>
        /// The net element that this part is placed on
        /// </summary>
        public int NetElementId { get; set; }

        /// <summary>
        /// Tells if the part is to be placed in the netelement (if it has a direction ) or in a crossing
        /// Pictures in the SPDB core module explain this much better (SPDB::Module::Core)
        /// </summary>
        public HeightLevelEnum HeightLevel { get; set; } = HeightLevelEnum.LEVEL_NULL_T;


        /// <summary>
        /// Lane designation identifying the specific tracks that this position applies to. 
        /// This parameter, together with the SidePosition parameter, enables the precise positioning of activities related to the ends, 
        /// lines, sides, member parts, and detail parts
        /// "1","2"
        ///  </summary>
        public string Lane { get; set; }

        /// <summary>
        /// Identifies the measurement method used. 
        /// This parameter is NOT implemented in SPDB
        /// </summary>
        public int MeasurementMethod { get; set; }

        /// <summary>
        /// This parameter specifies which geometry LRM object the network element is located.
        /// If not set or not known, it is set to the GUID_EMPTY (all zeros)= Beldalio default horistontal or vertical geometry 
        /// GUID to an horizontal LRM will indicate all vertical LRMs on the network element
        /// GUID to an vertical LRM will indicate all horizontal LRMs on the network element
        /// </summary>
        public Guid AlignmentTaskGUID { get; set; }


        /// <summary>
        /// Start value of the station for the line in the horizontal and/or vertical geometry.
        /// If -1 undef
        /// </summary>
        public double StartStation { get; set; }


        /// <summary>
        /// End value of the line in the horizontal and/or vertical geometry.
        /// If -1 undef
        /// </summary>
        public double EndStation { get; set; }


        #region Methods
        // Encode a LineExtent object for transmission
        public override void Encode(BinaryStream stream)
        {
            // Wire order: tag, StartPosition, EndPosition, NetElementId, Direction, SidePos,
            // HeightLevel, Lane, MeasurementMethod, GUID, StartStation, EndStation. Decode reads
            // in the same order.
            base.Encode(stream);
            stream.Write(StartPosition);
            stream.Write(EndPosition);
            stream.Write(NetElementId);
            stream.Write((uint)Direction);
            stream.Write((uint)SidePos);
            stream.Write((uint)HeightLevel);
            // A null or empty Lane is sent as length 0 and decodes as an empty string, not null.
            stream.Write(Lane);
            stream.Write(MeasurementMethod);
            // Always 16 bytes.
            stream.Write(AlignmentTaskGUID);
            stream.Write(StartStation);
            stream.Write(EndStation);
        }


        //Decode stream and fill self
        public override void Decode(BinaryStream stream)
        {
            // Base Decode reads nothing. The tag has already been consumed by CreateFromStream, so
            // a direct Decode must start just after the tag.
            base.Decode(stream);
            double d;
            stream.Read(out d);
            StartPosition = d;
            stream.Read(out d);
            EndPosition = d;
            int i;
            stream.Read(out i);
            NetElementId = i;
            uint ui;
            stream.Read(out ui);
            // The enum casts are not range-checked, so an unknown number becomes an unnamed enum
            // value.
            Direction = (DirectionEnum)ui;
            stream.Read(out ui);
            SidePos = (SidePositionEnum)ui;
            stream.Read(out ui);
            HeightLevel = (HeightLevelEnum)ui;
            string s;
            stream.Read(out s);
            Lane = s;
            stream.Read(out i);
            MeasurementMethod = i;
            Guid g;
            stream.Read(out g);
            AlignmentTaskGUID = g;
            stream.Read(out d);
            StartStation = d;
            stream.Read(out d);
            EndStation = d;
        }

        #endregion
    }
}
