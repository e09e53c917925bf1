/*
 * Represents a NURBS surface: weights, separate U and V knot lists, a flat control point list with
 * U and V orders and control point counts, optional trimming boundaries made of directed curves,
 * and an optional bounding surface. After the surface base data, Encode writes the lists as
 * count-prefixed runs, then the orders and counts, then each trimming boundary as a curve count
 * followed by its curves, and finally a boundary-present flag and the boundary. Decode reads the
 * same sequence into the existing collections, clearing each before refilling it.
 */
using System.Collections.Generic;

using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Geometry
{
    public class NDAPI_NurbsSurface : NDAPI_Surface
    {
        public List<double> Weights { get; set; } = new List<double>();

        public List<double> KnotsU { get; set; } = new List<double>();

        public List<double> KnotsV { get; set; } = new List<double>();

        public List<NDAPI_Point> ControlPoints { get; set; } = new List<NDAPI_Point>();

        public int OrderU { get; set; } = 1;

        public int OrderV { get; set; } = 1;

        /// <summary>
        /// Stored and streamed as given; neither Encode nor Decode compares these counts with the
        /// length of ControlPoints.
        /// </summary>
        public int NumControlPointsU { get; set; } = 1;

        public int NumControlPointsV { get; set; } = 1;

        /// <summary>
        /// One trimming curve with a side marker. It streams itself, while
        /// NDAPI_NurbsTrimmingBoundary has no encoding of its own and is written by the enclosing
        /// surface.
        /// </summary>
        public class NDAPI_NurbsTrimmingCurve : IStreaming
        {
            public enum DirectionEnum : uint
            {
                RIGHT_T = 1,
                LEFT_T = 2
            }

            public NDAPI_Curve Curve { get; set; }

            public DirectionEnum Direction { get; set; }

            /// <summary>
            /// The curve is written with its own Encode but read with Geometry.CreateFromStream and
            /// a direct cast. A curve must be set before encoding, and a decoded non-curve throws
            /// InvalidCastException.
            /// </summary>
            public void Encode(BinaryStream stream)
            {
                Curve.Encode(stream);

                stream.Write((uint)Direction);
            }

            public void Decode(BinaryStream stream)
            {
                Curve = (NDAPI_Curve)Geometry.CreateFromStream(stream);

                uint v;
                stream.Read(out v);
                // The raw uint is cast without a check, so values other than 1 and 2 are kept as
                // unnamed DirectionEnum values.
                Direction = (DirectionEnum)v;
            }
        }

        public class NDAPI_NurbsTrimmingBoundary
        {
            public List<NDAPI_NurbsTrimmingCurve> Curves { get; set; } = new List<NDAPI_NurbsTrimmingCurve>();
        }

        public List<NDAPI_NurbsTrimmingBoundary> TrimmingBoundaries { get; set; } = new List<NDAPI_NurbsTrimmingBoundary>();

        protected NDAPI_BoundedSurface m_boundary = null;

        public NDAPI_NurbsSurface()
            : base(65545u)
        {
        }

        public NDAPI_BoundedSurface Boundary { 
            get {
                return m_boundary;
            }
            set
            {
                m_boundary = value;
            }
        }

        /// <summary>
        /// Only control points are checked, by exact comparison of Z with UNDEFINED_COORDINATE; an
        /// empty list gives false.
        /// </summary>
        public override bool HasUndifinedZ
        {
            get
            {
                foreach (NDAPI_Point vertex in ControlPoints)
                    if (UNDEFINED_COORDINATE == vertex.Z)
                        return true;
                return false;
            }
        }

        public override int StreamSize
        {
            get
            {
                int size = Texture.CalcStreamSize(Texture) +
                           DataSize.SizeOf(Weights) +
                           DataSize.SizeOf(KnotsU) +
                           DataSize.SizeOf(KnotsV) +
                           DataSize.SizeOf<NDAPI_Point>(ControlPoints) +
                           DataSize.SizeOf(OrderU) +
                           DataSize.SizeOf(OrderV) +
                           DataSize.SizeOf(NumControlPointsU) +
                           DataSize.SizeOf(NumControlPointsV);
                return size;
            }
        }

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);

            int num = Weights.Count;
            stream.Write(num);
            foreach (double weight in Weights)
            {
                stream.Write(weight);
            }

            num = KnotsU.Count;
            stream.Write(num);
            foreach (double knot in KnotsU)
            {
                stream.Write(knot);
            }

            num = KnotsV.Count;
            stream.Write(num);
            foreach (double knot in KnotsV)
            {
                stream.Write(knot);
            }


            num = ControlPoints.Count;
            stream.Write(num);
            foreach (NDAPI_Point controlPoint in ControlPoints)
            {
                controlPoint.Encode(stream);
            }

            stream.Write(OrderU);
            stream.Write(OrderV);

            stream.Write(NumControlPointsU);
            stream.Write(NumControlPointsV);

            // Trimming boundaries are nested: an outer boundary count, then each boundary's curve
            // count and curves. For example, two boundaries with three curves and one curve are
            // written as 2, 3, three curves, 1, one curve.
            num = TrimmingBoundaries.Count;
            stream.Write(num);
            foreach (var trimmingBoundary in TrimmingBoundaries)
            {
                int count = trimmingBoundary.Curves.Count;
                stream.Write(count);
                foreach (var trimmingCurve in trimmingBoundary.Curves)
                {
                    trimmingCurve.Encode(stream);
                }
            }

            // The flag lets Decode tell whether a boundary follows, since a null boundary writes
            // nothing of its own.
            bool bHasBoundary = m_boundary != null;
            stream.Write(bHasBoundary);
            if (m_boundary != null)
                m_boundary.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);

            int num = 0;
            stream.Read(out num);
            Weights.Clear();
            for (int i = 0; i < num; i++)
            {
                double weight = 0.0;
                stream.Read(out weight);
                Weights.Add(weight);
            }

            stream.Read(out num);
            KnotsU.Clear();
            for (int i = 0; i < num; i++)
            {
                double knot = 0.0;
                stream.Read(out knot);
                KnotsU.Add(knot);
            }

            stream.Read(out num);
            KnotsV.Clear();
            for (int i = 0; i < num; i++)
            {
                double knot = 0.0;
                stream.Read(out knot);
                KnotsV.Add(knot);
            }

            stream.Read(out num);
            ControlPoints.Clear();
            for (int i = 0; i < num; i++)
            {
                // A stored entry that is not a point is kept in ControlPoints as null.
                NDAPI_Point controlPoint = Geometry.CreateFromStream(stream) as NDAPI_Point;

                ControlPoints.Add(controlPoint);
            }

            int order = 1;
            stream.Read(out order);
            OrderU = order;

            stream.Read(out order);
            OrderV = order;

            stream.Read(out num);
            NumControlPointsU = num;
            stream.Read(out num);
            NumControlPointsV = num;

            stream.Read(out num);
            TrimmingBoundaries.Clear();
            for (int i = 0; i < num; i++)
            {
                var trimmingBoundary = new NDAPI_NurbsTrimmingBoundary();
                int count = 0;
                stream.Read(out count);
                trimmingBoundary.Curves.Clear();
                for (int j = 0; j < count; j++)
                {
                    var trimmingCurve = new NDAPI_NurbsTrimmingCurve();
                    trimmingCurve.Decode(stream);
                    trimmingBoundary.Curves.Add(trimmingCurve);
                }
                TrimmingBoundaries.Add(trimmingBoundary);
            }

            // Like the trimming curves, the boundary is written with its own Encode but read
            // through Geometry.CreateFromStream with a direct cast, so an entry that is not a
            // bounded surface throws.
            bool bHasBoundary;
            stream.Read(out bHasBoundary);
            // If the flag is false, an existing boundary is cleared.
            m_boundary = bHasBoundary ? (NDAPI_BoundedSurface)Geometry.CreateFromStream(stream) : null;
        }
    }
}
