/*
 * Surface bounded by an outer ring and any number of inner rings, with an optional representation
 * point. Encode writes the base fields, the point, the outer ring, then a ring count and each
 * ring. All nested geometries go through SaveToStream so that nulls survive, and Decode reads them
 * back in the same order.
 */
using System.Collections.Generic;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Geometry
{
	public class NDAPI_BoundedSurface : NDAPI_Surface
	{
		protected NDAPI_Curve m_outerRing;
        /// <summary>
        /// Optional point written before the rings; HasUndifinedZ does not consider it.
        /// </summary>
        public NDAPI_Point RepresentationPoint;
		protected List<NDAPI_Curve> m_innerRings = new List<NDAPI_Curve>();

		public NDAPI_BoundedSurface()
			: base( (uint)GeometryType.BoundedSurface )
		{
		}

		public NDAPI_Curve OuterRing
		{
			get { return m_outerRing; }
			set { m_outerRing = value; }
		}

		public List<NDAPI_Curve> InnerRings { get { return m_innerRings; } }

		public void AddInnerRing( NDAPI_Curve ring )
		{
			m_innerRings.Add( ring );
		}

		public override bool HasUndifinedZ
		{
			get
			{
				// Null rings are skipped rather than treated as having an undefined Z.
				if( m_outerRing != null && m_outerRing.HasUndifinedZ )
					return true;
				foreach( NDAPI_Curve c in m_innerRings )
					if( c != null && c.HasUndifinedZ )
						return true;
				return false;
			}
		}

        public override int StreamSize
        {
            get
            {
                // Texture comes from the base surface class and is counted through its own
                // CalcStreamSize.
                return DataSize.SizeOf(m_type) + DataSize.SizeOf(m_spatialAttributeTypeId) + Texture.CalcStreamSize(Texture) + DataSize.SizeOf(RepresentationPoint) + DataSize.SizeOf(m_outerRing) + DataSize.SizeOf(m_innerRings);
            }
        }

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            SaveToStream(stream, RepresentationPoint);
            SaveToStream( stream, m_outerRing );
            //inner loops
            int count = m_innerRings.Count;
            stream.Write( count );
            foreach( NDAPI_Curve c in m_innerRings )
            {
                SaveToStream( stream, c );
            }
            
        }

        public override void Decode( BinaryStream stream )
		{
            base.Decode(stream);
            RepresentationPoint = CreateFromStream(stream) as NDAPI_Point;
            m_outerRing = CreateFromStream( stream ) as NDAPI_Curve;
			int count = 0;
			stream.Read( out count );
			// Replaces the list object, so a list obtained earlier from InnerRings no longer
			// reflects this geometry. Rings that are null or are not curves are kept as null
			// entries.
			m_innerRings = new List<NDAPI_Curve>();
			for( int i = 0; i < count; ++i )
			{
				var ring = CreateFromStream( stream ) as NDAPI_Curve;
				m_innerRings.Add( ring );
			}
		}
	}
}
