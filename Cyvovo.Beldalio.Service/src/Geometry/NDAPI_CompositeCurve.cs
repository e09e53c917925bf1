/*
 * Curve made of an ordered list of curve segments. Encode writes the count and then each segment's
 * own Encode, which starts with that segment's type id, so Decode can rebuild each segment through
 * CreateFromStream.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Geometry
{
	public class NDAPI_CompositeCurve : NDAPI_Curve
	{
		protected List<NDAPI_Curve> m_segs = new List<NDAPI_Curve>();
		
		public NDAPI_CompositeCurve()
			: base( (uint)GeometryType.CompositeCurve )
		{
		}

		/// <summary>
		/// Returns the backing list itself, so callers see later changes to the segments.
		/// </summary>
		public IEnumerable<NDAPI_Curve> GetEnumerator()
		{
			return m_segs;
		}

		public NDAPI_Curve this[int i]
		{
			get { return m_segs[i]; }
		}

		public virtual void AddSegment( NDAPI_Curve seg )
		{
			m_segs.Add( seg );
		}

		public override bool HasUndifinedZ
		{
			get
			{
				foreach( NDAPI_Curve c in m_segs )
					if( c.HasUndifinedZ )
						return true;
				return false;
			}
		}

        public override int StreamSize
        {
            get
            {
                return DataSize.SizeOf(m_type) + DataSize.SizeOf(m_spatialAttributeTypeId) + DataSize.SizeOf(m_segs);
            }
        }

        /// <summary>
        /// Closedness lives on the last segment. With no segments it reads false and assignment
        /// does nothing.
        /// </summary>
        public override bool IsClosed
		{
			get
			{
				if( m_segs.Count > 0 )
				{
					return m_segs[m_segs.Count - 1].IsClosed;
				}
				return false;
			}
			set
			{
				if( m_segs.Count > 0 )
				{
					m_segs[m_segs.Count - 1].IsClosed = value;
				}
			}
		}

        public override void Encode(BinaryStream stream)
        {
            base.Encode( stream);
            stream.Write(m_segs.Count);
            // Segments are encoded directly rather than through SaveToStream, so no null marker is
            // written for them.
            foreach (NDAPI_Curve c in m_segs)
                c.Encode(stream);
        }

        public override void Decode( BinaryStream stream )
		{
            base.Decode(stream);
            m_segs.Clear();
			int count = 0;
			stream.Read( out count );
			for( int i = 0; i < count; ++i )
			{
				var seg = CreateFromStream( stream );
				// A decoded geometry that is not a curve is added as null.
				m_segs.Add( seg as NDAPI_Curve );
			}
		}
	}
}
