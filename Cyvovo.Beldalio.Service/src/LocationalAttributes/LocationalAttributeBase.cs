using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.LocationalAttributes
{
    /// <summary>
    /// Base Locationalattribute
    /// </summary>
    public abstract class LocationalAttributeBase : IStreaming
    {
        /// <summary>
        /// These numbers go on the wire as uint, so renumbering changes the meaning of stored data.
        /// The tags start at 1, so 0 is not a valid tag and makes CreateFromStream return null.
        /// </summary>
        public enum ExtentType : uint
        { //typedef unsigned int LocationalAttributeType;
            POINT_EXTENT = 1,  // Extent defining a position i.e. has one point
            LINE_EXTENT,     // Extent defining a part of a line i.e. has a begining and an end
            TURN_EXTENT,     // Extent defining a turn i.e. to, via & from
            NODE_EXTENT,    // General Node
        }
        /// <summary>
        /// Written as uint by the extents. 0 means unknown, and reordering changes what received
        /// values mean.
        /// </summary>
        public enum DirectionEnum : uint
        { //typedef unsigned int DirectionT;
            DIRECTION_NULL_T = 0,  //Direction not known
            WITH_T,                //The direction is the same way as the netelement.
            TOWARDS_T,             //The way this part goes is opposite direction to the netelement
        }

        /// <summary>
        /// Written as uint. 0 means unknown, and the order of the members is part of the wire
        /// format.
        /// </summary>
        public enum HeightLevelEnum : uint
        { //typedef unsigned int HeightLevelT;
            LEVEL_NULL_T = 0,  //The height level is not known
            LEVEL_OVER_T,      //This part or node is higher than something else
            LEVEL_ON_T,        //This part or node is at something else
            LEVEL_UNDER_T,     //This part or node is lower than something else
        }
        /// <summary>
        /// Written as uint. Appending is fine, but inserting or reordering shifts every later
        /// value.
        /// </summary>
        public enum SidePositionEnum : uint
        { //typedef unsigned int SidePositionT;
            SIDEPOS_NULL_T = 0,       //Side position not known
            SIDEPOS_LEFT_T,           //This part is in the left side of its netelement
            SIDEPOS_RIGHT_T,          //This part is in the right side of its netelement
            SIDEPOS_LEFT_AND_RIGHT_T, //This part is in both left and right side of its netelement
            SIDEPOS_MIDDLE_T,         //This line is the middle of the netelement
            SIDEPOS_CROSSING_T,       //This point is in the middle of a crossing
            SIDEPOS_MIDDLE_LEFT_T,    //This line is called by users the middle and left of the netelement
            SIDEPOS_MIDDLE_RIGHT_T,   //This line is called by users the middle and right of the netelement
            SIDEPOS_LEFT_ACCESS_T,    //This part is in the left side of the access to the netelement (In a crossing)
            SIDEPOS_RIGHT_ACCESS_T,   //This part is in the right side of the access to the netelement (In a crossing)
            SIDEPOS_ROUNDABOUT_CENTRE_T, //This part is in the centre of the roundabout
            SIDEPOS_LONGITUDINAL_T    //This part is a longitudial part of the netelement placed as its middle
        }

        /// <summary>
        /// Each attributebase knows its type. This property does only have a public get. 
        /// To limit the possiblility of behavior that is not allowed
        /// </summary>
        public ExtentType TypeOfExtent { get; internal set; }

        #region Methods
        // Encode a LocationalAttribute object for transmission
        public virtual void Encode(BinaryStream stream)
        {
            // The tag is the only thing the base writes. Decode does not read it back because
            // CreateFromStream reads it first to pick the type.
            stream.Write((uint)TypeOfExtent);
        }


        //Decode stream and fill self
        public virtual void Decode(BinaryStream stream)
        {
           
        }

       

     
        /// <summary>
        /// Creates an instance of any object intance from a SP_Api hierarchi object with IStremable capability<br/>
        /// If bad/unknown geometry type is in the stream, a null geometry will be returned
        /// </summary>
        public static LocationalAttributeBase CreateFromStream(BinaryStream stream)
        {
            // Reads the four-byte tag written by Encode.
            uint tmpType;
            stream.Read(out tmpType);
            LocationalAttributeBase attribute;
            switch ((ExtentType)tmpType)
            {
                case ExtentType.POINT_EXTENT:
                    attribute = new PointExtent();
                    break;
                case ExtentType.LINE_EXTENT:
                    attribute = new LineExtent();
                    break;
                case ExtentType.TURN_EXTENT:
                    attribute = new TurnExtent();
                    break;
                case ExtentType.NODE_EXTENT:
                    attribute = new NodeExtent();
                    break;
                default:
                    // Only the tag bytes have been consumed here. The attribute body is left
                    // unread, and callers must handle null.
                    return null;  // This means that the stream contained an unknown attribute
            }
            // Decode continues right after the tag.
            attribute.Decode(stream);
            return attribute;
        }
        #endregion
    }
}
