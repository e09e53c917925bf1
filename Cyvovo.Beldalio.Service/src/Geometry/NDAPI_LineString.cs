/*
 * Stores an open or closed sequence of points, streamed as a point count, each point's own
 * encoding, and the closed flag.
 */
using System.Collections.Generic;

using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Geometry
{
    public class NDAPI_LineString : NDAPI_Curve
    {
        public List<NDAPI_Point> Points = new List<NDAPI_Point>();
        public bool m_isClosed = false;

        public NDAPI_LineString()
            : base(5u)
        {
        }

        public override bool IsClosed
        {
            get { return m_isClosed; }
            set { m_isClosed = value; }
        }

        /// <summary>
        /// True as soon as any point's Z exactly equals UNDEFINED_COORDINATE; an empty list gives
        /// false.
        /// </summary>
        public override bool HasUndifinedZ
        {
            get
            {
                foreach (NDAPI_Point vertex in Points)
                    if (UNDEFINED_COORDINATE == vertex.Z)
                        return true;
                return false;
            }
        }

        public override int StreamSize
        {
            get
            {
                int size = DataSize.SizeOf<NDAPI_Point>(Points) +
                           DataSize.SizeOf(m_isClosed);
                return size;
            }
        }

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);

            int num = Points.Count;
            stream.Write(num);

            foreach (NDAPI_Point pt in Points)
            {
                pt.Encode(stream);
            }

            stream.Write(m_isClosed);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);

            int num = 0;
            stream.Read(out num);
            // Clearing first makes Decode replace the earlier points instead of appending to them.
            Points.Clear();

            // Points are written with their own Encode but read through Geometry.CreateFromStream,
            // so the two must agree, and an entry that is not a point stays in Points as null.
            for (int i = 0; i < num; i++)
            {
                NDAPI_Point pt = Geometry.CreateFromStream(stream) as NDAPI_Point;

                Points.Add(pt);
            }

            stream.Read(out m_isClosed);
        }
    }
}
