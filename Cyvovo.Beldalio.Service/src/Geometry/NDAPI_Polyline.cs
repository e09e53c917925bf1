/*
 * Stores a polyline as vertices with x, y, z and a bulge value, plus a closed flag. Encode writes
 * a vertex count, each vertex's own encoding and the flag, and Decode reads them back in that
 * order.
 */
using System.Collections.Generic;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Geometry
{
    public class NDAPI_Polyline : NDAPI_Curve
    {
        protected List<PolylineVertex> m_vertices = new List<PolylineVertex>();
        public bool m_isClosed = false;

        public NDAPI_Polyline()
            : base(2u)
        {
        }

        public List<PolylineVertex> Vertices
        {
            get { return m_vertices; }
        }

        public void AppendVertex(double x, double y, double z, double bulge)
        {
            m_vertices.Add(new PolylineVertex(x, y, z, bulge));
        }

        public override bool IsClosed
        {
            get { return m_isClosed; }
            set { m_isClosed = value; }
        }

        /// <summary>
        /// True when any vertex's Z exactly equals UNDEFINED_COORDINATE; no vertices gives false.
        /// </summary>
        public override bool HasUndifinedZ
        {
            get
            {
                foreach (PolylineVertex vertex in m_vertices)
                    if (UNDEFINED_COORDINATE == vertex.Z)
                        return true;
                return false;
            }
        }

        public override int StreamSize
        {
            get
            {
                int size = DataSize.SizeOf(m_type) +
                           DataSize.SizeOf(m_spatialAttributeTypeId) +
                           DataSize.SizeOf(m_isClosed) +
                           DataSize.SizeOf(m_vertices);
                return size;
            }
        }

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);

            int num = m_vertices.Count;
            stream.Write(num);
            foreach (PolylineVertex vertex in m_vertices)
            {
                vertex.Encode(stream);
            }

            stream.Write(m_isClosed);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);

            int num = 0;
            stream.Read(out num);
            // Decode assigns a new list instead of clearing the old one, so a list obtained
            // earlier from Vertices keeps the old vertices and no longer belongs to this object.
            m_vertices = new List<PolylineVertex>();

            for (int i = 0; i < num; i++)
            {
                // Vertices are read with PolylineVertex's own Decode, not through
                // Geometry.CreateFromStream. Adding the vertex before decoding it works because
                // the list holds the same object.
                PolylineVertex vertex = new PolylineVertex();
                m_vertices.Add(vertex);
                vertex.Decode(stream);
            }

            stream.Read(out m_isClosed);
        }

    }
}
