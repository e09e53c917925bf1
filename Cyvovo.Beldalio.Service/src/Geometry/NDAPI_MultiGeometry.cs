/*
 * Holds an ordered list of member geometries, streamed as a count followed by each member's own
 * encoding.
 */
using System;
using System.Collections.Generic;

using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Geometry
{
    public class NDAPI_MultiGeometry : Geometry
    {
        protected List<Geometry> m_geoms = new List<Geometry>();

		/// <summary>
		/// Used by subclasses, which pass their GeometryType as the code; the public constructor
		/// uses a fixed code instead.
		/// </summary>
		protected NDAPI_MultiGeometry(GeometryType type)
			: base((uint)type)
		{ }

        public NDAPI_MultiGeometry() : base(65536u)
		{ }

		public List<Geometry> Geometries
		{
			get { return m_geoms; }
		}

		public Geometry this[int i]
		{
			get { return m_geoms[i]; }
		}

		public virtual void AddGeometry( Geometry geom )
		{
			m_geoms.Add(geom);
		}

        /// <summary>
        /// True if any member reports an undefined Z; an empty collection gives false.
        /// </summary>
        public override bool HasUndifinedZ
        {
            get 
            {
                foreach (Geometry geom in m_geoms)
                    if (geom.HasUndifinedZ)
                        return true;
                return false;
            }
        }

        public override int StreamSize
        {
            get 
            {
                return DataSize.SizeOf(m_type) +
                    DataSize.SizeOf(m_spatialAttributeTypeId) +
                    DataSize.SizeOf(m_geoms);
            }
        }

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            stream.Write(m_geoms.Count);
            foreach (Geometry geom in m_geoms)
                geom.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            m_geoms.Clear();

            int num = 0;
            stream.Read(out num);
            // Decoded members go straight into the list, not through AddGeometry, so the type
            // filters in NDAPI_MultiPoint, NDAPI_MultiCurve and NDAPI_MultiSurface do not apply to
            // them.
            for (int i = 0; i < num; i++)
            {
                Geometry geom = Geometry.CreateFromStream(stream);
                m_geoms.Add(geom);
            }
        }
    }
}
