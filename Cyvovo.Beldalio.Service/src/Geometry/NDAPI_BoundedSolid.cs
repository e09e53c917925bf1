/*
 * Solid bounded by a list of surfaces, encoded as a count followed by each surface through
 * SaveToStream, and decoded back into the same list object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Geometry
{
	public class NDAPI_BoundedSolid : NDAPI_Solid
	{
		protected List<NDAPI_Surface> m_boundaries = new List<NDAPI_Surface>();

		public NDAPI_BoundedSolid()
			: base((uint)GeometryType.BoundedSolid)
		{
		}

		public void AddBoundary(NDAPI_Surface s)
		{
			m_boundaries.Add(s);
		}

		public List<NDAPI_Surface> Boundaries { get { return m_boundaries; } }

        /// <summary>
        /// Always false; the boundary surfaces are not inspected.
        /// </summary>
        public override bool HasUndifinedZ
        {
            get { return false; }
        }

        public override int StreamSize
        {
            get
            {
                return DataSize.SizeOf(m_type) + DataSize.SizeOf(m_spatialAttributeTypeId) + DataSize.SizeOf(m_boundaries);
            }
        }
        
        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            stream.Write(m_boundaries.Count);
            foreach (NDAPI_Surface surface in m_boundaries)
                SaveToStream(stream, surface);            
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            int count;
            stream.Read(out count);
            m_boundaries.Clear();
            for (int i = 0; i < count; ++i)
            {
                NDAPI_Surface s = CreateFromStream(stream) as NDAPI_Surface;
                // Entries that are null or are not surfaces are skipped. The list can therefore
                // end up shorter than the count read, and re-encoding then writes the smaller
                // count.
                if (s != null)
                    m_boundaries.Add(s);
            }            
        }
	}
}
