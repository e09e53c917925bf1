// Stand-in for the modelling server application: not the real server, just enough of one for the
// SDK to run from end to end.
using System;
using System.Collections.Generic;
using System.Linq;
using Cyvovo.Beldalio.Service;
using Cyvovo.Beldalio.Service.Geometry;
using NetTopologySuite.Algorithm;
using NetTopologySuite.Triangulate.Polygon;
using Coordinate = NetTopologySuite.Geometries.Coordinate;
using GeometryFactory = NetTopologySuite.Geometries.GeometryFactory;

namespace BeldalioServer
{
    /// <summary>
    /// The plain geometry the stand-in computes with: vertices, boxes, lengths, areas, heights
    /// on TIN surfaces and triangles over rings, from the geometry kinds the SDK sends.
    /// </summary>
    internal static class Shapes
    {
        public static List<Point> Vertices(Geometry geometry)
        {
            if (geometry is NDAPI_Point point)
                return new List<Point> { new Point(point.X, point.Y, point.Z) };
            if (geometry is NDAPI_Polyline polyline)
                return polyline.Vertices.Select(v => new Point(v.X, v.Y, v.Z)).ToList();
            if (geometry is NDAPI_LineString lineString)
                return lineString.Points.Select(p => new Point(p.X, p.Y, p.Z)).ToList();
            if (geometry is NDAPI_TinSurface tin)
                return tin.Vertexes.Select(p => new Point(p.X, p.Y, p.Z)).ToList();
            if (geometry is NDAPI_BoundedSurface surface)
                return Vertices(surface.OuterRing);
            return new List<Point>();
        }

        public static bool Inside(Point p, LocationQuery box)
        {
            return p.X >= box.MinX && p.X <= box.MaxX && p.Y >= box.MinY && p.Y <= box.MaxY;
        }

        /// <summary>
        /// Whether the geometry's bounding box meets the box.
        /// </summary>
        public static bool Meets(Geometry geometry, LocationQuery box)
        {
            List<Point> points = Vertices(geometry);
            return points.Count > 0 && points.Min(p => p.X) <= box.MaxX && points.Max(p => p.X) >= box.MinX
                && points.Min(p => p.Y) <= box.MaxY && points.Max(p => p.Y) >= box.MinY;
        }

        public static double Distance(Point a, Point b)
        {
            return Math.Sqrt((b.X - a.X) * (b.X - a.X) + (b.Y - a.Y) * (b.Y - a.Y) + (b.Z - a.Z) * (b.Z - a.Z));
        }

        /// <summary>
        /// The quantities of a feature's geometry: length of curves, area of surfaces, count of
        /// points; with a box, only the segments, triangles and points inside it count.
        /// </summary>
        public static QuantityValue Quantities(string featureId, Geometry geometry, LocationQuery box)
        {
            Func<Point, bool> inside = p => box == null || Inside(p, box);
            QuantityValue value = new QuantityValue { featureId = featureId };
            List<Point> points = Vertices(geometry);
            if (geometry is NDAPI_Point)
                value.count = points.Count(inside);
            else if (geometry is NDAPI_Curve)
            {
                if ((geometry as NDAPI_Polyline)?.m_isClosed == true || (geometry as NDAPI_LineString)?.m_isClosed == true)
                    points.Add(points[0]);
                for (int i = 1; i < points.Count; ++i)
                    if (inside(points[i - 1]) && inside(points[i]))
                        value.length += Distance(points[i - 1], points[i]);
            }
            else if (geometry is NDAPI_TinSurface tin)
            {
                foreach (Point[] t in Triangles(tin).Where(t => t.All(inside)))
                    value.area += TriangleArea(t[0], t[1], t[2]);
            }
            else if (geometry is NDAPI_BoundedSurface && points.All(inside))
            {
                for (int i = 0; i < points.Count; ++i)
                {
                    Point a = points[i], b = points[(i + 1) % points.Count];
                    value.area += (a.X * b.Y - b.X * a.Y) / 2;
                }
                value.area = Math.Abs(value.area);
            }
            return value;
        }

        public static IEnumerable<Point[]> Triangles(NDAPI_TinSurface tin)
        {
            for (int i = 0; i + 2 < tin.Indexes.Count; i += 3)
                yield return new[] { 0, 1, 2 }.Select(k => tin.Vertexes[(int)tin.Indexes[i + k]]).Select(p => new Point(p.X, p.Y, p.Z)).ToArray();
        }

        public static double TriangleArea(Point a, Point b, Point c)
        {
            double ux = b.X - a.X, uy = b.Y - a.Y, uz = b.Z - a.Z;
            double vx = c.X - a.X, vy = c.Y - a.Y, vz = c.Z - a.Z;
            double cx = uy * vz - uz * vy, cy = uz * vx - ux * vz, cz = ux * vy - uy * vx;
            return Math.Sqrt(cx * cx + cy * cy + cz * cz) / 2;
        }

        /// <summary>
        /// Triangles over a ring, as triples of its corners' indexes wound as the ring is: the ring
        /// is laid into the coordinate plane it spans most (the axis of its normal's largest
        /// component dropped) and triangulated there. A ring without area has none.
        /// </summary>
        public static List<int[]> Triangulate(List<Point> ring)
        {
            double nx = 0, ny = 0, nz = 0;
            for (int i = 0; i < ring.Count; ++i)
            {
                Point a = ring[i], b = ring[(i + 1) % ring.Count];
                nx += (a.Y - b.Y) * (a.Z + b.Z);
                ny += (a.Z - b.Z) * (a.X + b.X);
                nz += (a.X - b.X) * (a.Y + b.Y);
            }
            List<int[]> triangles = new List<int[]>();
            if (nx == 0 && ny == 0 && nz == 0)
                return triangles;
            Func<Point, Coordinate> plane = Math.Abs(nz) >= Math.Max(Math.Abs(nx), Math.Abs(ny)) ? p => new Coordinate(p.X, p.Y)
                : Math.Abs(ny) >= Math.Abs(nx) ? p => new Coordinate(p.Z, p.X) : p => new Coordinate(p.Y, p.Z);
            List<Coordinate> corners = ring.Select(plane).ToList();
            Dictionary<Coordinate, int> indexes = new Dictionary<Coordinate, int>();
            for (int i = 0; i < corners.Count; ++i)
                indexes.TryAdd(corners[i], i);
            Coordinate[] shell = corners.Concat(new[] { corners[0] }).ToArray();
            bool ringIsCCW = Orientation.IsCCW(shell);
            NetTopologySuite.Geometries.Geometry result = PolygonTriangulator.Triangulate(new GeometryFactory().CreatePolygon(shell));
            for (int i = 0; i < result.NumGeometries; ++i)
            {
                Coordinate[] t = result.GetGeometryN(i).Coordinates;
                triangles.Add(Orientation.IsCCW(t) == ringIsCCW ? new[] { indexes[t[0]], indexes[t[1]], indexes[t[2]] } : new[] { indexes[t[0]], indexes[t[2]], indexes[t[1]] });
            }
            return triangles;
        }

        /// <summary>
        /// The height of the TIN at (x, y), interpolated in the triangle that holds the point;
        /// null when no triangle does.
        /// </summary>
        public static double? Height(NDAPI_TinSurface tin, double x, double y)
        {
            foreach (Point[] t in Triangles(tin))
            {
                double d = (t[1].Y - t[2].Y) * (t[0].X - t[2].X) + (t[2].X - t[1].X) * (t[0].Y - t[2].Y);
                if (d == 0)
                    continue;
                double a = ((t[1].Y - t[2].Y) * (x - t[2].X) + (t[2].X - t[1].X) * (y - t[2].Y)) / d;
                double b = ((t[2].Y - t[0].Y) * (x - t[2].X) + (t[0].X - t[2].X) * (y - t[2].Y)) / d;
                double c = 1 - a - b;
                const double eps = -1e-9;
                if (a >= eps && b >= eps && c >= eps)
                    return a * t[0].Z + b * t[1].Z + c * t[2].Z;
            }
            return null;
        }
    }
}
