/*
 * Represents a NURBS curve as lists of weights, knots and control points, plus an order and a
 * closed flag. Encode writes each list as a count followed by its items, then the order and the
 * flag. Decode reads the same sequence back into the existing lists, clearing each one first.
 */
using System.Collections.Generic;

using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Geometry
{
    public class NDAPI_NurbsCurve : NDAPI_Curve
    {
        public List<double> Weights { get; set; } = new List<double>();

        public List<double> Knots { get; set; } = new List<double>();

        public List<NDAPI_Point> ControlPoints { get; set; } = new List<NDAPI_Point>();

        public int Order { get; set; } = 1;

        public override bool IsClosed { get; set; } = false;

		public NDAPI_NurbsCurve()
            : base(65544u)
		{
		}

        /// <summary>
        /// Only control points are checked; true when any control point's Z exactly equals
        /// UNDEFINED_COORDINATE.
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
                int size = DataSize.SizeOf(Weights) +
                           DataSize.SizeOf(Knots) +
                           DataSize.SizeOf<NDAPI_Point>(ControlPoints) +
                           DataSize.SizeOf(Order) +
                           DataSize.SizeOf(IsClosed);
                return size;
            }
        }

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);

            // Each list carries its own count, so this code does not tie the three lengths
            // together; for example, two weights are written as the count 2 followed by two
            // doubles.
            int num = Weights.Count;
            stream.Write(num);
            foreach (double weight in Weights)
            {
                stream.Write(weight);
            }

            num = Knots.Count;
            stream.Write(num);
            foreach (double knot in Knots)
            {
                stream.Write(knot);
            }


            num = ControlPoints.Count;
            stream.Write(num);
            foreach (NDAPI_Point controlPoint in ControlPoints)
            {
                controlPoint.Encode(stream);
            }

            stream.Write(Order);
            stream.Write(IsClosed);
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
            Knots.Clear();
            for (int i = 0; i < num; i++)
            {
                double knot = 0.0;
                stream.Read(out knot);
                Knots.Add(knot);
            }

            stream.Read(out num);
            ControlPoints.Clear();
            for (int i = 0; i < num; i++)
            {
                // Control points are read through Geometry.CreateFromStream while Encode calls
                // each point's own Encode, so the two must agree, and an entry that is not a point
                // is kept as null.
                NDAPI_Point controlPoint = Geometry.CreateFromStream(stream) as NDAPI_Point;

                ControlPoints.Add(controlPoint);
            }

            // The locals start at defaults, but the out reads always overwrite them before they
            // are assigned to the properties.
            int order = 1;
            stream.Read(out order);
            Order = order;

            bool bClosed = false;
            stream.Read(out bClosed);
            IsClosed = bClosed;
        }
    }
}
