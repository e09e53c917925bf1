/*
 * Circle given by a center point and a radius. Unlike other nested points, the center is written
 * as three bare doubles with no type id, so it must not be null; every constructor creates one.
 */
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Geometry
{
	/// <summary>
	/// Circular arc
	/// </summary>
	public class NDAPI_Circle : NDAPI_Curve
	{
		public NDAPI_Point Center;
		public double Radius;

        public NDAPI_Circle( double x, double y, double z, double rad) : base((uint)GeometryType.Circle)
		{
			Center = new NDAPI_Point( x, y, z );
			Radius = rad;
		}

		public NDAPI_Circle( double x, double y, double rad)
			:
            this(x,y,Geometry.UNDEFINED_COORDINATE,rad)
		{
		}
		
		/// <summary>
		/// Default: center (0, 0) with an undefined Z, and radius 1.
		/// </summary>
		public NDAPI_Circle()
			:
			this( 0, 0, Geometry.UNDEFINED_COORDINATE, 1 )
		{
		}

		public override bool IsClosed { get { return true; } set { } }

		/// <summary>
		/// Depends only on the center's Z.
		/// </summary>
		public override bool HasUndifinedZ { get { return Center.HasUndifinedZ; } }

        public override int StreamSize
        {
            get
            {
                // Center is written as its three coordinates alone.
                return DataSize.SizeOf(m_type) + DataSize.SizeOf(m_spatialAttributeTypeId) + 3 * DataSize.SizeOf(Center.X) + DataSize.SizeOf(Radius);
            }
        }

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            stream.Write(Center.X);
            stream.Write(Center.Y);
            stream.Write(Center.Z);
            stream.Write(Radius);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            // Reads into the existing Center's fields rather than creating a new point.
            stream.Read(out Center.X);
            stream.Read(out Center.Y);
            stream.Read(out Center.Z);
            stream.Read(out Radius);
        }
	}
}
