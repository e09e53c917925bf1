/*
 * Describes a conic by its eccentricity, semi-latus rectum, construction parameter range, closed
 * flag, length, and its centre, end and axis points, and streams these after the base curve data.
 * Encode writes the scalars directly and each point through Geometry.SaveToStream, interleaved in
 * a fixed order. Decode reads them back in the same order, so inserting or moving a field means
 * changing Encode, Decode and StreamSize together.
 */
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Geometry
{
    public class NDAPI_Conic : NDAPI_Curve
    {
        public double Eccentricity;
        public double SemiLatusRectum;
        public double StartConstrParam;
        public double EndConstrParam;
        public NDAPI_Point Center;
        public bool m_isClosed;
        public NDAPI_Point StartPoint;
        public NDAPI_Point EndPoint;
        public double Length;
        public NDAPI_Point MajorAxis;
        public NDAPI_Point MinorAxis;

        public NDAPI_Conic () : 
             base((uint)GeometryType.Conic)
        {}


        public override bool IsClosed
        {
            // IsClosed is backed by the public m_isClosed field, which is also the value Encode
            // and Decode stream.
            get { return m_isClosed; }
            set { m_isClosed = value; }
        }

        /// <summary>
        /// this may only be used to read the z value. its height is undefined
        /// </summary>
        public override bool HasUndifinedZ => Center == null || Center.HasUndifinedZ;

        /// <summary>
        /// Adds the type tag and then every streamed field, in the same order that Encode writes
        /// them.
        /// </summary>
        public override int StreamSize => 
                    DataSize.SizeOf(m_type) +
                    DataSize.SizeOf(Eccentricity) +
                    DataSize.SizeOf(SemiLatusRectum) +
                    DataSize.SizeOf(StartConstrParam) +
                    DataSize.SizeOf(EndConstrParam) +
                    DataSize.SizeOf(Center) +
                    DataSize.SizeOf(m_isClosed) +
                    DataSize.SizeOf(StartPoint) +
                    DataSize.SizeOf(EndPoint) +
                    DataSize.SizeOf(Length) +
                    DataSize.SizeOf(MajorAxis) +
                    DataSize.SizeOf(MinorAxis);

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            stream.Write(Eccentricity);
            stream.Write(SemiLatusRectum);
            stream.Write(StartConstrParam);
            stream.Write(EndConstrParam);
            Geometry.SaveToStream(stream, Center);
            stream.Write(m_isClosed);
            Geometry.SaveToStream(stream, StartPoint);
            Geometry.SaveToStream(stream, EndPoint);
            stream.Write(Length);
            Geometry.SaveToStream(stream, MajorAxis);
            Geometry.SaveToStream(stream, MinorAxis);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            stream.Read(out Eccentricity);
            stream.Read(out SemiLatusRectum);
            stream.Read(out StartConstrParam);
            stream.Read(out EndConstrParam);
            // The as cast gives null instead of throwing when the decoded geometry is not an
            // NDAPI_Point. HasUndifinedZ then reports true because Center is null.
            Center = Geometry.CreateFromStream(stream) as NDAPI_Point;
            stream.Read(out m_isClosed);
            StartPoint = Geometry.CreateFromStream(stream) as NDAPI_Point;
            EndPoint = Geometry.CreateFromStream(stream) as NDAPI_Point;
            stream.Read(out Length);
            MajorAxis = Geometry.CreateFromStream(stream) as NDAPI_Point;
            MinorAxis = Geometry.CreateFromStream(stream) as NDAPI_Point;
        }
    }
}
