/*
 * Tests geometry work in two groups. Sections and elevations are taken from a task that holds two
 * sloped TIN surfaces. Tessellation, triangulation, parabola and bulge values are computed locally
 * by GeometryHelper. The expected numbers follow from the fixture surfaces: the lower one has
 * height equal to x, and the upper one is 5 m higher.
 */
using System.Collections.Generic;
using System.Linq;
using Beldalio.Service.TaskConnector;
using Cyvovo.Beldalio.Service;
using Cyvovo.Beldalio.Service.Geometry;
using Xunit;
using Exception = Beldalio.Service.TaskConnector.Exception;

namespace Beldalio.Tests
{
    [Collection("server")]
    public class GeometryTests
    {
        public GeometryTests(ServerFixture fixture)
        {
        }

        /// <summary>
        /// A task with two TIN surfaces over the square from (0, 0) to (4, 4): the upper one at 5 m
        /// plus x, the lower one at x.
        /// </summary>
        private static GeneralDesignTask TaskWithSurfaces(out Feature lower)
        {
            GeneralDesignTask task = ServerFixture.NewTask("Surfaces");
            lower = ServerFixture.NewFeature("Lower", ServerFixture.Tin(4, 0, 1));
            task.CreateMultiFeatures(new List<Feature> { ServerFixture.NewFeature("Upper", ServerFixture.Tin(4, 5, 1)), lower });
            return task;
        }

        private static NDAPI_BoundedSurface Square()
        {
            // The four corners (0,0), (1,0), (1,1), (0,1) of a unit square at height 0.
            return new NDAPI_BoundedSurface { OuterRing = ServerFixture.Line(0, 0, 0, 1, 0, 0, 1, 1, 0, 0, 1, 0) };
        }

        [Fact]
        public void SectionsAreCutAcrossTheBaseLine()
        {
            Feature lower;
            GeneralDesignTask task = TaskWithSurfaces(out lower);
            // Stations 1 to 3 with step 1 give sections at 1, 2 and 3. A width of 1 m on each side
            // gives offsets -1, 0 and 1.
            GetSectionOptions options = new GetSectionOptions { FromStation = 1, ToStation = 3, Step = 1, LeftSectionWidth = 1, RightSectionWidth = 1 };
            // The base line runs along y = 2 from x = 0 to x = 4, so each station equals x.
            List<HorizontalAlignmentElement> baseLine = new List<HorizontalAlignmentElement> { new HorizontalAlignmentElement { FromStation = 0, ToStation = 4, StartX = 0, StartY = 2, EndX = 4, EndY = 2 } };

            List<Section> sections = task.GetSection(options, baseLine);
            Assert.Equal(new[] { 1.0, 2, 3 }, sections.Select(s => s.Station));
            List<SectionPoint> points = sections[1].ObjectSections[lower.Id].SpatialSections.Single().Points;
            Assert.Equal(new[] { -1.0, 0, 1 }, points.Select(p => p.Distance));
            // Station 2 lies at x = 2, and the section runs along y, so every point on the lower
            // surface has height 2. The assertion is to 9 decimal places.
            Assert.All(points, p => Assert.Equal(2, p.Height, 9));
            Assert.Equal(2, task.GetSectionFromResult(options, baseLine)[0].ObjectSections.Count);
        }

        [Fact]
        public void ElevationsAreTheHeightsOfTheSurfaces()
        {
            Feature lower;
            GeneralDesignTask task = TaskWithSurfaces(out lower);
            // At (1, 3) the lower surface is at 1 and the upper at 5 + 1 = 6, and they are
            // expected sorted from low to high.
            List<HeightInfo> heights = task.ComputeElevation(Task.HeightMode.TerrainSurfaceSorted, new Point(1, 3, 0));
            Assert.Equal(new[] { 1.0, 6 }, heights.Select(h => h.Height));
            Assert.Equal(lower.Id, heights[0].ObjectId);

            List<KeyValuePair<Point, List<HeightInfo>>> many = task.ComputeElevations(Task.HeightMode.AllLevels, new List<Point> { new Point(2, 2, 0), new Point(9, 9, 0) });
            Assert.Equal(2, many[0].Value.Count);
            // (9, 9) lies outside both surfaces, so its entry is kept with an empty list and not
            // dropped.
            Assert.Empty(many[1].Value);
        }

        [Fact]
        public void ExtrusionIsTessellatedAndSurfaceTriangulated()
        {
            NDAPI_ExtrusionSolid extrusion = new NDAPI_ExtrusionSolid { ExtrusionCurve = ServerFixture.Line(0, 0, 0, 0, 0, 10) };
            extrusion.AddShell(Square());
            TriangleSet tube = GeometryHelper.Tesselate(extrusion, false, 0.1);
            // A unit square extruded 10 m up gives 4 bottom and 4 top vertices. 24 indexes are 8
            // triangles, two on each of the 4 sides. With caps, 36 indexes add 2 triangles at each
            // end.
            Assert.Equal((8, 24), (tube.Vertices.Count, tube.Indexes.Count));
            Assert.Equal(10, tube.Vertices[7].Z);
            Assert.Equal(36, GeometryHelper.Tesselate(extrusion, true, 0.1).Indexes.Count);

            Assert.Equal(new uint[] { 0, 2, 3, 2, 0, 1 }, GeometryHelper.Triangulate(Square()).Indexes);
            // An extrusion with no shell and no curve is expected to be rejected with
            // InvalidParam.
            Assert.Equal(ErrorCode.InvalidParam, Assert.Throws<Exception>(() => GeometryHelper.Tesselate(new NDAPI_ExtrusionSolid(), true, 0.1)).Code);
        }

        [Fact]
        public void VerticalCurveValuesAreComputedLocally()
        {
            double focalLength, radius;
            bool convex;
            Assert.True(GeometryHelper.GetParabolaParameters(new Point(0, 0, 0), new Point(50, 1, 0), new Point(100, 0, 0), out focalLength, out convex));
            Assert.Equal((1250, true), (focalLength, convex));
            Assert.True(GeometryHelper.GetRadiusOfParabola(new Point(0, 1, 0), new Point(50, 0, 0), new Point(100, 1, 0), out radius));
            Assert.Equal(2500, radius);
            // Collinear points have no parabola, so the call returns false with focal length 0.
            Assert.False(GeometryHelper.GetParabolaParameters(new Point(0, 0, 0), new Point(1, 1, 0), new Point(2, 2, 0), out focalLength, out convex));
            Assert.Equal((0.0, true), (focalLength, convex));

            // The chord from (0,0) to (8,0) has half length 4. Radius 5 gives a sagitta of 5 - 3 =
            // 2 and a bulge of 2/4 = 0.5. The larger arc gives 5 + 3 = 8, so 8/4 = 2, here with a
            // negative sign. Radius 4 gives a half circle with bulge 1. Radius 3 cannot span the
            // chord, so the result is 0.
            Assert.Equal(0.5, GeometryHelper.RadiusToBulge(0, 0, 8, 0, 5, false));
            Assert.Equal(-2, GeometryHelper.RadiusToBulge(0, 0, 8, 0, -5, true));
            Assert.Equal(1, GeometryHelper.RadiusToBulge(0, 0, 8, 0, 4, false));
            Assert.Equal(0, GeometryHelper.RadiusToBulge(0, 0, 8, 0, 3, false));
        }
    }
}
