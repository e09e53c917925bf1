/*
 * Design curve made of a list of horizontal elements, a list of vertical PI elements and an
 * optional computed polyline. Encode and Decode are split into protected steps for the header, the
 * horizontal list, the vertical list and the computed curve, called in that fixed order, so a
 * subclass built with its own type id can reuse them. Null lists are written as a zero count, and
 * the computed curve goes through SaveToStream.
 */
using System.Collections.Generic;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Geometry
{
	/// <summary>
	/// This class uses (Composite function) to horizontal and vertcic element segment
	/// </summary>
	public class NDAPI_DesignCurve : NDAPI_Curve
	{
		public List<HorizontalAlignmentElement> HorizontalSegments;
		public List<VerticalAlignmentPIElement> VerticalSegments;
		public NDAPI_Polyline ComputedCurve;
		
		public NDAPI_DesignCurve()
			:
			base( (uint)GeometryType.DesignCurve )
		{
		}

		/// <summary>
		/// Lets a derived class record its own type id, which Encode then writes and
		/// CreateFromStream uses to choose the class.
		/// </summary>
		public NDAPI_DesignCurve( uint geometryType )
			:
			base( geometryType )
		{
		}

		public override bool HasUndifinedZ { get { return false; } }

		/// <summary>
		/// Closedness is delegated to the computed polyline. Without one it reads false and
		/// assignment is ignored.
		/// </summary>
		public override bool IsClosed
		{
			get
			{
				//NOTE: design curve hasn't definded closed yet
				// (but computed curve has it)
				if( ComputedCurve != null )
					return ComputedCurve.IsClosed;
				else
					return false;
			}
			set
			{
				if( ComputedCurve != null )
					ComputedCurve.IsClosed = value;
			}
		}

        public override int StreamSize
        {
            get
            {
                // The list overloads count a null list as just its four-byte count, matching the
                // zero count that Encode writes.
                return DataSize.SizeOf(m_type) + DataSize.SizeOf(m_spatialAttributeTypeId) + DataSize.SizeOf(HorizontalSegments)
                    + DataSize.SizeOf(VerticalSegments) + DataSize.SizeOf(ComputedCurve);
            }
        }
        
        public override void Encode( BinaryStream stream )
        {
            EncodeBasedGeometry(stream);
            EncodeHorizontalElements(stream);
            EncodeVerticalPIElements(stream);
            SaveToStream(stream, ComputedCurve);
        }
        /// <summary>
        /// Writes the same header as Geometry.Encode: the type id, then the spatial attribute id.
        /// </summary>
        protected void EncodeBasedGeometry(BinaryStream stream)
        {            
            stream.Write(m_type);
            stream.Write(m_spatialAttributeTypeId); 
        }
        protected void EncodeVerticalPIElements(BinaryStream stream)
        {
            // A null list is written as a count of 0, so it decodes as empty.
            int count = VerticalSegments == null ? 0 : VerticalSegments.Count;
            stream.Write(count);
            for (int i = 0; i < count; ++i)
            {
                VerticalSegments[i].Encode(stream);
            }
        }
        protected void EncodeHorizontalElements(BinaryStream stream)
        {
            int count = HorizontalSegments == null ? 0 : HorizontalSegments.Count;
            stream.Write(count);
            for (int i = 0; i < count; ++i)
            {
                HorizontalSegments[i].Encode(stream);                 
            }
        }

        public override void Decode( BinaryStream stream )
        {            
			DecodeBasedGeometry(stream);
			DecodeHorizontalElements(stream);
			DecodeVerticalPIElements(stream);

			// Direct cast: a null entry stays null, while a geometry that is not a polyline throws
			// InvalidCastException.
			ComputedCurve = (NDAPI_Polyline)Geometry.CreateFromStream( stream );
		}
        /// <summary>
        /// Reads only the attribute id, because CreateFromStream has already read the type id.
        /// </summary>
        protected void DecodeBasedGeometry(BinaryStream stream)
        {            
			//decode geometry 
			stream.Read( out m_spatialAttributeTypeId );
        }
        protected void DecodeHorizontalElements(BinaryStream stream)
        {
            int count;
			stream.Read(out count);
			// With a count of 0, a null list stays null and an existing one is cleared. A positive
			// count creates the list if needed before filling it.
			if (count > 0)
			{
				if (HorizontalSegments == null)
					HorizontalSegments = new List<HorizontalAlignmentElement>();
				else
					HorizontalSegments.Clear();
				for (int i = 0; i < count; ++i)
				{
					// Each element decodes its own fields; DataSize assumes 48 bytes per
					// horizontal element.
					var elem = new HorizontalAlignmentElement();
					elem.Decode(stream);
					HorizontalSegments.Add(elem);
				}
			}
			else if (HorizontalSegments != null)
				HorizontalSegments.Clear(); 
        }
        protected void DecodeVerticalPIElements(BinaryStream stream)
        {
            int count;
			stream.Read(out count);
			if (count > 0)
			{
				if (VerticalSegments == null)
					VerticalSegments = new List<VerticalAlignmentPIElement>();
				else
					VerticalSegments.Clear();
				for (int i = 0; i < count; ++i)
				{
					// DataSize assumes 32 bytes per vertical PI element.
					var elem = new VerticalAlignmentPIElement();
					elem.Decode(stream);
					VerticalSegments.Add(elem);
				}
			}
			else if (VerticalSegments != null)
				VerticalSegments.Clear();
        }
	}
}
