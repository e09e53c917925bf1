using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.LocationalAttributes
{
    /// <summary>
    /// Identifies a general node. This can for example be a crossing or intersection or a road name point.
    /// </summary>
    public class NodeExtent : LocationalAttributeBase
    {




        #region Constructors
        /// <summary>
        /// This tag makes CreateFromStream pick this class.
        /// </summary>
        public NodeExtent() 
        {
            TypeOfExtent = ExtentType.NODE_EXTENT;
        }
        #endregion

        /// <summary>
        /// It is possible to either define an the node that the node touches or 
        /// define an arbetitary node by setting this point
        /// A node need to have one or the other defined
        /// </summary>
        public int NetElementId { get; set; }
        public Point Point { get; set; }

        /// <summary>
        /// The height level of the node
        /// </summary>
        public HeightLevelEnum HeightLevel { get; set; } = HeightLevelEnum.LEVEL_NULL_T;


        #region Methods
        // Encode a NodeExtent object for transmission
        public override void Encode(BinaryStream stream)
        {
            // Wire order: tag, NetElementId, HeightLevel, point flag, and then the point only when
            // present.
            base.Encode(stream);
            stream.Write(NetElementId);
            stream.Write((uint)HeightLevel);
            // The presence flag lets a null Point cost one byte and decode back as null.
            stream.Write(Point != null);
            Point?.Encode(stream);
        }


        //Decode stream and fill self
        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            int i;
            stream.Read(out i);
            NetElementId = i;
            uint ui;
            stream.Read(out ui);
            HeightLevel = (HeightLevelEnum)ui;
            bool b;
            stream.Read(out b);
            // The flag decides whether point bytes follow. Without it a previous Point is reset to
            // null.
            if (b)
            {
                Point = new Point();
                Point.Decode(stream);
            }
            else
                Point = null;
        }

        #endregion
    }
}
