/*
 * Arc through three points (start, a point on the arc, and end), each encoded in that order as a
 * nested point geometry that may be null.
 */
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Geometry
{
	public class NDAPI_Arc3P : NDAPI_Curve
	{
		public NDAPI_Point StartPoint;
		public NDAPI_Point MiddlePoint;
		public NDAPI_Point EndPoint;

		public NDAPI_Arc3P()
			: base( (uint)GeometryType.Arc3P )
		{
		}

		/// <summary>
		/// Always reports the arc as open; assignments are ignored.
		/// </summary>
		public override bool IsClosed
		{
			get { return false; }
			set
			{
				//Do nothing, we can't have closed Arc3P
			}
		}

		public override bool HasUndifinedZ
		{
			get
			{
				// A missing point counts as an undefined Z, so any null point makes this true.
				return (StartPoint == null || EndPoint == null || MiddlePoint == null ||
					StartPoint.HasUndifinedZ || EndPoint.HasUndifinedZ || MiddlePoint.HasUndifinedZ);
			}
		}

        public override int StreamSize
        {
            get
            {
                return DataSize.SizeOf(m_type) + DataSize.SizeOf(m_spatialAttributeTypeId) + DataSize.SizeOf(StartPoint) + DataSize.SizeOf(MiddlePoint) + DataSize.SizeOf(EndPoint);
            }
        }

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            SaveToStream(stream, StartPoint);
            SaveToStream(stream, MiddlePoint);
            SaveToStream(stream, EndPoint);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            // Uses "as", so a stored geometry of another type becomes null instead of throwing.
            StartPoint = CreateFromStream(stream) as NDAPI_Point;
            MiddlePoint = CreateFromStream(stream) as NDAPI_Point;
            EndPoint = CreateFromStream(stream) as NDAPI_Point;
        }
	}
}
