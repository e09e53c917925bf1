// Stand-in for the modelling server application: not the real server, just enough of one for the
// SDK to run from end to end.
using System;
using System.Collections.Generic;
using System.Linq;
using Cyvovo.Beldalio.Service;
using Cyvovo.Beldalio.Service.Commands;
using Cyvovo.Beldalio.Service.Geometry;
using Cyvovo.Beldalio.Service.Launch;

namespace BeldalioServer
{
    /// <summary>
    /// Alignment tasks, stationing, heights, sections and tessellation, all walked or computed
    /// from what the client sent.
    /// </summary>
    public partial class Model
    {
        private const string AlignmentTag = "ALIGNMENT";
        private int m_lastRefLinkId;

        private class Alignment
        {
            public List<HorizontalAlignmentElement> Horizontal = new List<HorizontalAlignmentElement>();
            public List<VerticalAlignmentElement> Vertical = new List<VerticalAlignmentElement>();
            public List<VerticalAlignmentPIElement> VerticalPI = new List<VerticalAlignmentPIElement>();
            public int Type;
            public int RefLinkId;
        }

        private TaskRecord FindAlignment(Guid guid)
        {
            TaskRecord task = FindLive(guid);
            return task?.Alignment == null ? null : task;
        }

        private void Handle(CreateNonReferencedAlignmentCommand command)
        {
            CreateNonReferencedAlignmentCommandResult result = (CreateNonReferencedAlignmentCommandResult)command.Result;
            Guid parentGuid;
            if (FindLive(command.OwnerTaskGUID) == null || !ParseParent(command.TaskDefinitionParent, out parentGuid))
            {
                result.ErrorCode = -5;
                return;
            }
            TaskRecord task = AddTask(command.TaskName, AlignmentTag, TaskType.TaskType_Type.SINGLE, parentGuid);
            task.Properties = command.Attributes;
            task.Alignment = new Alignment { Horizontal = command.Horizontal, Vertical = command.Vertical };
            result.AlignmentTaskGUID = task.Info.GUID;
            result.TaskName = task.Info.Name;
            result.ErrorCode = 0;
        }

        private void Handle(CreateReferencedAlignmentCommand command)
        {
            CreateReferencedAlignmentCommandResult result = (CreateReferencedAlignmentCommandResult)command.Result;
            Guid parentGuid;
            if (!ParseParent(command.TaskDefinitionParent, out parentGuid))
            {
                result.ErrorCode = -5;
                return;
            }
            TaskRecord task = AddTask(command.TaskName, AlignmentTag, TaskType.TaskType_Type.SINGLE, parentGuid);
            task.Alignment = new Alignment { RefLinkId = ++m_lastRefLinkId };
            SetAlignment(task, command.TaskName, command.Horizontal, command.Vertical, command.VerticalPI, command.UseVerticalPI, command.AlignmentType);
            result.AlignmentTaskGUID = task.Info.GUID;
            result.ObjectId = task.Alignment.RefLinkId.ToString();
            result.ErrorCode = 0;
        }

        private void Handle(UpdateReferencedAlignmentCommand command)
        {
            TaskRecord task = FindAlignment(command.AlignmentTaskGUID);
            command.Result.ErrorCode = task == null ? 103 : 0;
            if (task != null)
                SetAlignment(task, command.TaskName, command.Horizontal, command.Vertical, command.VerticalPI, command.UseVerticalPI, command.AlignmentType);
        }

        private static void SetAlignment(TaskRecord task, string name, List<HorizontalAlignmentElement> horizontal, List<VerticalAlignmentElement> vertical, List<VerticalAlignmentPIElement> verticalPI, bool useVerticalPI, int type)
        {
            task.Info.Name = name;
            task.Alignment.Horizontal = horizontal;
            task.Alignment.Vertical = useVerticalPI ? new List<VerticalAlignmentElement>() : vertical;
            task.Alignment.VerticalPI = useVerticalPI ? verticalPI : new List<VerticalAlignmentPIElement>();
            task.Alignment.Type = type;
        }

        /// <summary>
        /// Success is 1; a task that is not an alignment gives 103.
        /// </summary>
        private void Handle(GetAlignmentCompleteInfoCommand command)
        {
            GetAlignmentCompleteInfoCommandResult result = (GetAlignmentCompleteInfoCommandResult)command.Result;
            TaskRecord task = FindAlignment(command.TaskGUID);
            result.ErrorCode = task == null ? 103 : 1;
            if (task == null)
                return;
            result.Name = task.Info.Name;
            result.ObjectId = task.Alignment.RefLinkId.ToString();
            result.RefLinkId = task.Alignment.RefLinkId;
            result.Horizontal = task.Alignment.Horizontal;
            result.Vertical = task.Alignment.Vertical;
            result.VerticalPI = task.Alignment.VerticalPI;
            result.AlignmentType = task.Alignment.Type;
        }

        private void Handle(GetAlignmentCommand command)
        {
            GetAlignmentCommandResult result = (GetAlignmentCommandResult)command.Result;
            TaskRecord task = FindAlignment(command.AlignmentTaskGUID);
            result.ErrorCode = task == null ? 103 : 1;
            if (task == null)
                return;
            result.AlignmentName = task.Info.Name;
            result.AlignmentType = task.Alignment.Type;
            if (command.IsHorizontal)
                result.HorizontalElements = task.Alignment.Horizontal;
            if (command.IsVertical)
                result.VerticalElements = task.Alignment.VerticalPI;
        }

        /// <summary>
        /// Samples the alignment at every step, or by chord height at the ends of its elements and,
        /// for vertical and full results, at the profile's breaks (straight elements need no more).
        /// Horizontal points are (x, y, 0), vertical ones (station, elevation, 0) and full ones
        /// (x, y, elevation).
        /// </summary>
        private void Handle(GetAlignmentPolylineCommand command)
        {
            GetAlignmentPolylineCommandResult result = (GetAlignmentPolylineCommandResult)command.Result;
            TaskRecord task = FindAlignment(command.TaskGUID);
            if (task == null || task.Alignment.Horizontal.Count == 0)
            {
                result.ErrorCode = 103;
                return;
            }
            List<HorizontalAlignmentElement> elements = task.Alignment.Horizontal;
            bool byStep = command.Option == GetAlignmentPolylineCommand.CalcOption.UsingStep && command.OptionValue > 0;
            List<double> stations = byStep
                ? Steps(elements[0].FromStation, elements[elements.Count - 1].ToStation, command.OptionValue)
                : elements.Select(e => e.FromStation).Concat(new[] { elements[elements.Count - 1].ToStation }).ToList();
            if (!byStep && command.ResultType != GetAlignmentPolylineCommand.GeomertryResultType.HorizontalGeomerty)
                stations = stations.Concat(Profile(task.Alignment).Select(b => b[0])).Distinct().OrderBy(s => s).ToList();
            result.Polyline = stations.Select(s =>
            {
                Point p = PositionAt(elements, s);
                double z = Elevation(task.Alignment, s);
                if (command.ResultType == GetAlignmentPolylineCommand.GeomertryResultType.HorizontalGeomerty)
                    return new KeyValuePair<double, Point>(s, new Point(p.X, p.Y, 0));
                if (command.ResultType == GetAlignmentPolylineCommand.GeomertryResultType.VerticalGeometry)
                    return new KeyValuePair<double, Point>(s, new Point(s, z, 0));
                return new KeyValuePair<double, Point>(s, new Point(p.X, p.Y, z));
            }).ToList();
            result.ErrorCode = 0;
        }

        /// <summary>
        /// The station of each vertex of the line string: where it projects onto the nearest
        /// element of the task's alignment, or of the described one when no task is named.
        /// </summary>
        private void Handle(ComputeStationNumbersCommand command)
        {
            ComputeStationNumbersCommandResult result = (ComputeStationNumbersCommandResult)command.Result;
            List<HorizontalAlignmentElement> elements = command.AlignmentTaskGUID == Guid.Empty
                ? command.AlignmentGeometry.HorizontalElements
                : FindAlignment(command.AlignmentTaskGUID)?.Alignment.Horizontal;
            if (elements == null || elements.Count == 0 || command.LineString == null)
            {
                result.ErrorCode = -5;
                return;
            }
            result.Stations = command.LineString.Points.Select(p => new KeyValuePair<double, Point>(StationOf(elements, p.X, p.Y), new Point(p.X, p.Y, p.Z))).ToList();
            result.ErrorCode = 0;
        }

        private static List<double> Steps(double from, double to, double step)
        {
            List<double> stations = new List<double>();
            for (double s = from; s < to; s += step)
                stations.Add(s);
            stations.Add(to);
            return stations;
        }

        private static HorizontalAlignmentElement ElementAt(List<HorizontalAlignmentElement> elements, double station)
        {
            return elements.FirstOrDefault(e => station <= e.ToStation) ?? elements[elements.Count - 1];
        }

        private static Point PositionAt(List<HorizontalAlignmentElement> elements, double station)
        {
            HorizontalAlignmentElement e = ElementAt(elements, station);
            double length = e.ToStation - e.FromStation;
            double t = length == 0 ? 0 : (station - e.FromStation) / length;
            return new Point(e.StartX + t * (e.EndX - e.StartX), e.StartY + t * (e.EndY - e.StartY), 0);
        }

        private static double StationOf(List<HorizontalAlignmentElement> elements, double x, double y)
        {
            double best = double.MaxValue, station = 0;
            foreach (HorizontalAlignmentElement e in elements)
            {
                double dx = e.EndX - e.StartX, dy = e.EndY - e.StartY, length2 = dx * dx + dy * dy;
                double t = length2 == 0 ? 0 : Math.Max(0, Math.Min(1, ((x - e.StartX) * dx + (y - e.StartY) * dy) / length2));
                double px = e.StartX + t * dx - x, py = e.StartY + t * dy - y, distance = px * px + py * py;
                if (distance < best)
                {
                    best = distance;
                    station = e.FromStation + t * (e.ToStation - e.FromStation);
                }
            }
            return station;
        }

        /// <summary>
        /// The profile's breaks as (station, elevation): the ends of the vertical elements, else the
        /// vertical PIs.
        /// </summary>
        private static List<double[]> Profile(Alignment alignment)
        {
            return alignment.Vertical.Count > 0
                ? alignment.Vertical.SelectMany(v => new[] { new[] { v.StartStation, v.StartElevation }, new[] { v.EndStation, v.EndElevation } }).ToList()
                : alignment.VerticalPI.Select(v => new[] { v.Station, v.Height }).ToList();
        }

        /// <summary>
        /// The elevation at a station, straight between the profile's breaks; 0 without any.
        /// </summary>
        private static double Elevation(Alignment alignment, double station)
        {
            List<double[]> profile = Profile(alignment);
            if (profile.Count == 0)
                return 0;
            for (int i = 1; i < profile.Count; ++i)
                if (station <= profile[i][0] && profile[i][0] > profile[i - 1][0])
                    return profile[i - 1][1] + (Math.Max(station, profile[i - 1][0]) - profile[i - 1][0]) / (profile[i][0] - profile[i - 1][0]) * (profile[i][1] - profile[i - 1][1]);
            return profile[profile.Count - 1][1];
        }

        private static IEnumerable<KeyValuePair<long, double>> HeightsAt(TaskRecord task, double x, double y)
        {
            foreach (Feature feature in task.Features)
            {
                double? height = feature.Geometry is NDAPI_TinSurface tin ? Shapes.Height(tin, x, y) : null;
                if (height.HasValue)
                    yield return new KeyValuePair<long, double>(feature.Id, height.Value);
            }
        }

        /// <summary>
        /// The heights of the task's TIN surfaces at the point, sorted by height for modes 3 and 4.
        /// Success is 1.
        /// </summary>
        private void Handle(GetHeightCommand command)
        {
            GetHeightCommandResult result = (GetHeightCommandResult)command.Result;
            TaskRecord task = FindLive(command.TaskGUID);
            result.ErrorCode = task == null ? -5 : 1;
            if (task == null)
                return;
            IEnumerable<KeyValuePair<long, double>> heights = HeightsAt(task, command.Point.X, command.Point.Y);
            if (command.HeightMode != 0)
                heights = heights.OrderBy(h => h.Value);
            result.Heights = heights.Select(h => new HeightInfo { ObjectId = h.Key, Height = h.Value }).ToList();
        }

        /// <summary>
        /// A section at each step between the stations, across the base line (the task's own
        /// alignment when none is sent) from the left to the right width: per TIN surface of the
        /// task's result, the heights at each step across. Success is 1.
        /// </summary>
        private void Handle(GetSectionCommand command)
        {
            GetSectionCommandResult result = (GetSectionCommandResult)command.Result;
            TaskRecord task = FindLive(command.TaskGUID);
            List<HorizontalAlignmentElement> baseLine = command.BaseLine.Count > 0 ? command.BaseLine : task?.Alignment?.Horizontal;
            if (task == null || baseLine == null || baseLine.Count == 0 || command.Step <= 0)
            {
                result.ErrorCode = -5;
                return;
            }
            result.Sections = new List<Section>();
            foreach (double station in Steps(command.FromStation, command.ToStation, command.Step))
            {
                HorizontalAlignmentElement e = ElementAt(baseLine, station);
                double dx = e.EndX - e.StartX, dy = e.EndY - e.StartY, length = Math.Sqrt(dx * dx + dy * dy);
                Point p = PositionAt(baseLine, station);
                Section section = new Section { Station = station };
                foreach (double offset in Steps(-command.LeftSectionWidth, command.RightSectionWidth, command.Step))
                {
                    double x = p.X + dy / length * offset, y = p.Y - dx / length * offset;
                    foreach (KeyValuePair<long, double> height in HeightsAt(task, x, y))
                    {
                        ObjectSection objectSection;
                        if (!section.ObjectSections.TryGetValue(height.Key, out objectSection))
                        {
                            section.ObjectSections[height.Key] = objectSection = new ObjectSection { ObjectId = height.Key };
                            objectSection.SpatialSections.Add(new SpatialSection { SectionType = SpatialSection.SpatialSectionType.LineString });
                        }
                        objectSection.SpatialSections[0].Points.Add(new SectionPoint { Height = height.Value, Distance = offset, ProfileNumber = station });
                    }
                }
                result.Sections.Add(section);
            }
            result.ErrorCode = 1;
        }

        /// <summary>
        /// Sweeps the outer ring of the first shell along the extrusion curve: two triangles per
        /// ring edge and curve segment, and the ring's triangles over each end when asked for, the
        /// start turned to face back. -5 for a solid with no ring or curve.
        /// </summary>
        private void Handle(TessellateExtrusionCommand command)
        {
            TessellateExtrusionCommandResult result = (TessellateExtrusionCommandResult)command.Result;
            List<Point> ring = Ring(command.Extrusion.Shells.FirstOrDefault());
            List<Point> path = Shapes.Vertices(command.Extrusion.ExtrusionCurve);
            if (ring.Count < 3 || path.Count < 2)
            {
                result.ErrorCode = -5;
                return;
            }
            TriangleSet triangles = new TriangleSet();
            foreach (Point step in path)
                foreach (Point p in ring)
                    triangles.Vertices.Add(new NDAPI_Point(p.X + step.X - path[0].X, p.Y + step.Y - path[0].Y, p.Z + step.Z - path[0].Z));
            int n = ring.Count;
            for (int k = 0; k + 1 < path.Count; ++k)
                for (int i = 0; i < n; ++i)
                {
                    uint a = (uint)(k * n + i), b = (uint)(k * n + (i + 1) % n), c = (uint)(a + n), d = (uint)(b + n);
                    triangles.Indexes.AddRange(new[] { a, b, d, a, d, c });
                }
            if (command.FillEnds)
                foreach (int[] t in Shapes.Triangulate(ring))
                {
                    triangles.Indexes.AddRange(new[] { (uint)t[0], (uint)t[2], (uint)t[1] });
                    triangles.Indexes.AddRange(t.Select(i => (uint)((path.Count - 1) * n + i)));
                }
            result.Triangles = triangles;
            result.ErrorCode = 0;
        }

        /// <summary>
        /// Triangles over the outer ring. -5 for a surface with fewer than three corners or no area.
        /// </summary>
        private void Handle(TriangulateBoundedSurfaceCommand command)
        {
            TriangulateBoundedSurfaceCommandResult result = (TriangulateBoundedSurfaceCommandResult)command.Result;
            List<Point> ring = Ring(command.Surface);
            List<int[]> corners = ring.Count < 3 ? new List<int[]>() : Shapes.Triangulate(ring);
            if (corners.Count == 0)
            {
                result.ErrorCode = -5;
                return;
            }
            TriangleSet triangles = new TriangleSet();
            triangles.Vertices.AddRange(ring.Select(p => new NDAPI_Point(p.X, p.Y, p.Z)));
            triangles.Indexes.AddRange(corners.SelectMany(t => t).Select(i => (uint)i));
            result.Triangles = triangles;
            result.ErrorCode = 0;
        }

        /// <summary>
        /// The corners of a surface's outer ring, without a repeated closing point.
        /// </summary>
        private static List<Point> Ring(Geometry surface)
        {
            List<Point> ring = surface is NDAPI_BoundedSurface ? Shapes.Vertices(surface) : new List<Point>();
            if (ring.Count > 1 && Shapes.Distance(ring[0], ring[ring.Count - 1]) == 0)
                ring.RemoveAt(ring.Count - 1);
            return ring;
        }
    }
}
