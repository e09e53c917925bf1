/*
 * Adds a list of vertical alignment elements to a design curve. Encode and Decode call the base
 * helpers one by one instead of calling base.Encode or base.Decode. This places the vertical
 * elements after the vertical PI elements and before the computed polyline, and the two sequences
 * must stay in the same order.
 */
using System.Collections.Generic;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Geometry
{
    public class NDAPI_ExtendedDesignCurve : NDAPI_DesignCurve
    {
        public List<VerticalAlignmentElement> VerticalElements;

        public NDAPI_ExtendedDesignCurve() :
             base((uint)GeometryType.ExtendedDesignCurve)
        {}

        public override void Encode(BinaryStream stream)
        {
            EncodeBasedGeometry(stream);
            EncodeHorizontalElements(stream);
            EncodeVerticalPIElements(stream);
            EncodeVerticalElements(stream);
          
            Geometry.SaveToStream(stream, ComputedCurve);
        }

        private void EncodeVerticalElements(BinaryStream stream)
        {
            // Null and empty lists both stream as a count of zero.
            int n = VerticalElements == null ? 0 : VerticalElements.Count;
            stream.Write(n);
            for (int i = 0; i < n; i++)
            {
                (VerticalElements[i]).Encode(stream);
            }
        }


        public override void Decode(BinaryStream stream)
        {
            DecodeBasedGeometry(stream);
            DecodeHorizontalElements(stream);
            DecodeVerticalPIElements(stream);
            DecodeVerticalElements(stream);
            // The direct cast throws if the decoded geometry is not an NDAPI_Polyline.
            ComputedCurve = (NDAPI_Polyline)Geometry.CreateFromStream(stream);
        }

        private void DecodeVerticalElements(BinaryStream stream)
        {
            int count;
            stream.Read(out count);
            // A count of zero clears an existing list but leaves a null list null, so a list
            // encoded as null or empty may decode as either.
            if (count > 0)
            {
                if (VerticalElements == null)
                    VerticalElements = new List<VerticalAlignmentElement>();
                else
                    VerticalElements.Clear();
                for (int i = 0; i < count; i++)
                {
                    VerticalAlignmentElement v = new VerticalAlignmentElement();
                    v.Decode(stream);
                    VerticalElements.Add(v);
                }
            }
            else if (VerticalElements != null)
                VerticalElements.Clear();
        }

    }


}
