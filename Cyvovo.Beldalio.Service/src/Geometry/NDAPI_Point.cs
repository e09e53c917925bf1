/*
 * A three-coordinate point, streamed as its base geometry data followed by X, Y and Z as doubles
 * in that order.
 */
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Geometry
{
    public class NDAPI_Point : Geometry
    {
        public double X;
        public double Y;
        public double Z;

        public NDAPI_Point(double x, double y, double z) 
            : base(1u)
        {
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>
        /// Missing coordinates are filled with -999999.0, and the default constructor sets all
        /// three to it.
        /// </summary>
        public NDAPI_Point(double x, double y)
            : this(x, y, -999999.0)
        {
        }

        public NDAPI_Point()
            : this(-999999.0, -999999.0, -999999.0)
        {
        }

        public override bool HasUndifinedZ
        {
            get
            {
                // Exact floating-point comparison, so only a Z holding precisely
                // UNDEFINED_COORDINATE counts.
                return UNDEFINED_COORDINATE == Z;
            }
        }

        /// <summary>
        /// Type code, spatial attribute id and three coordinates, each sized like X.
        /// </summary>
        public override int StreamSize
        {
            get
            {
                return DataSize.SizeOf(m_type) +
                       DataSize.SizeOf(m_spatialAttributeTypeId) +
                       DataSize.SizeOf(X) * 3;
            }
        }

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);

            stream.Write(X);
            stream.Write(Y);
            stream.Write(Z);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);

            stream.Read(out X);
            stream.Read(out Y);
            stream.Read(out Z);
        }
    }
}
