/*
 * Holds an alignment as lists of horizontal and vertical PI segments plus three polylines, and
 * streams them after the base curve data. Encode writes the base data, then a count and each
 * horizontal segment, then a count and each vertical segment, and then the computed, horizontal
 * and vertical polylines through Geometry.SaveToStream. Decode reads them back in that order.
 * IsClosed is carried by ComputedCurve and is not stored here.
 */
using System.Collections.Generic;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Geometry
{
    public class NDAPI_AlignmentDesignCurve : NDAPI_Curve
    {
        public override bool HasUndifinedZ => false;

        public override bool IsClosed
        {
            // Reads as false while ComputedCurve is null, and the setter does nothing then, so
            // setting IsClosed before ComputedCurve is assigned is lost.
            get { return ComputedCurve?.IsClosed ?? false; }
            set
            {
                if (ComputedCurve != null)
                    ComputedCurve.IsClosed = value;
            }
        }

        /// <summary>
        /// Sums the sizes of the type tag, the spatial attribute type id, both segment lists and
        /// the three polylines. A field added to Encode also needs its size added here.
        /// </summary>
        public override int StreamSize => DataSize.SizeOf(m_type) 
            + DataSize.SizeOf(m_spatialAttributeTypeId) + DataSize.SizeOf(HorizontalSegments) + DataSize.SizeOf(VerticalSegments)
            + DataSize.SizeOf(ComputedCurve) + DataSize.SizeOf(HorizontalCurve) + DataSize.SizeOf(VerticalCurve);

        public List<HorizontalAlignmentElement> HorizontalSegments;
        public List<VerticalAlignmentPIElement> VerticalSegments;
        public NDAPI_Polyline ComputedCurve;
        public NDAPI_Polyline HorizontalCurve;
        public NDAPI_Polyline VerticalCurve;

        public NDAPI_AlignmentDesignCurve()
            : base((uint)GeometryType.AlignmentDesignCurve)
        {
        }

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            // A null list is written as a count of zero, the same as an empty list.
            int count = HorizontalSegments == null ? 0 : HorizontalSegments.Count;
            stream.Write(count);
            for(int i = 0; i < count; i++)
            {
                HorizontalSegments[i].Encode(stream);
            }

            count = VerticalSegments == null ? 0 : VerticalSegments.Count;
            stream.Write(count);
            for(int i = 0; i < count; i++)
            {
                VerticalSegments[i].Encode(stream);
            }
            Geometry.SaveToStream(stream, ComputedCurve);
            Geometry.SaveToStream(stream, HorizontalCurve);
            Geometry.SaveToStream(stream, VerticalCurve);
        }


        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            int count;
            stream.Read(out count);
            // With a count of zero, an existing list is cleared and a null list stays null.
            // Otherwise a list is created if needed and refilled in stream order.
            if(count > 0)
            {
                if(HorizontalSegments == null)
                    HorizontalSegments = new List<HorizontalAlignmentElement>();
                else
                    HorizontalSegments.Clear();
                for (int i = 0; i < count; i++)
                {
                    HorizontalAlignmentElement t = new HorizontalAlignmentElement();
                    t.Decode(stream);
                    HorizontalSegments.Add(t);
                }
            }
            else if(HorizontalSegments != null) HorizontalSegments.Clear();

            stream.Read(out count);
            if(count > 0)
            {
                if(VerticalSegments == null)
                    VerticalSegments = new List<VerticalAlignmentPIElement>();
                else
                    VerticalSegments.Clear();
                for (int i = 0; i < count; i++)
                {
                    VerticalAlignmentPIElement t = new VerticalAlignmentPIElement();
                    t.Decode(stream);
                    VerticalSegments.Add(t);
                }
            }
            else if(VerticalSegments != null) VerticalSegments.Clear();
            // The direct cast throws if the stream holds a geometry other than an NDAPI_Polyline
            // at this point.
            ComputedCurve = (NDAPI_Polyline)Geometry.CreateFromStream(stream);
            HorizontalCurve = (NDAPI_Polyline)Geometry.CreateFromStream(stream);
            VerticalCurve = (NDAPI_Polyline)Geometry.CreateFromStream(stream);
        }

    }
}
