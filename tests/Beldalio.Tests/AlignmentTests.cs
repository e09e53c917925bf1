/*
 * Tests for alignment tasks, run against the shared server in the "server" collection. They create
 * alignment tasks under an owner task, with or without a reference link. They read the alignments
 * back through typed calls and through a raw GetAlignmentCommand. They check sampled geometry and
 * station arithmetic against the fixed alignment built by NewAlignment, and check the error codes
 * for bad input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Beldalio.Service.TaskConnector;
using Cyvovo.Beldalio.NDAPI;
using Cyvovo.Beldalio.Service;
using Cyvovo.Beldalio.Service.Commands;
using Cyvovo.Beldalio.Service.Geometry;
using Xunit;
using Exception = Beldalio.Service.TaskConnector.Exception;

namespace Beldalio.Tests
{
    /// <summary>
    /// An alignment of two straight elements, east 100 m then north 50 m, rising from 10 m to 25 m.
    /// </summary>
    [Collection("server")]
    public class AlignmentTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so every test gets its own owner task
        /// to create alignments under.
        /// </summary>
        private readonly GeneralDesignTask m_owner = ServerFixture.NewTask("Owner");

        public AlignmentTests(ServerFixture fixture)
        {
        }

        private static HorizontalAlignmentElement Element(double from, double to, double x1, double y1, double x2, double y2)
        {
            return new HorizontalAlignmentElement { FromStation = from, ToStation = to, StartX = x1, StartY = y1, EndX = x2, EndY = y2 };
        }

        /// <summary>
        /// Horizontal stations run 0–100 east along y = 0, then 100–150 north along x = 100. The
        /// single vertical element rises 15 m over 150 m, so the elevation at station s is 10 +
        /// 0.1·s.
        /// </summary>
        private static Alignment NewAlignment(string name)
        {
            Alignment alignment = new Alignment { Name = name };
            alignment.HorizontalAlignmentElementList.Add(Element(0, 100, 0, 0, 100, 0));
            alignment.HorizontalAlignmentElementList.Add(Element(100, 150, 100, 0, 100, 50));
            alignment.VerticalAlignmentElementList.Add(new VerticalAlignmentElement { StartStation = 0, EndStation = 150, StartElevation = 10, EndElevation = 25 });
            return alignment;
        }

        private static NDAPI_LineString LineString(params double[] xy)
        {
            NDAPI_LineString line = new NDAPI_LineString();
            // Reads the arguments as x, y pairs with z set to 0; an odd trailing value is ignored.
            for (int i = 0; i + 1 < xy.Length; i += 2)
                line.Points.Add(new NDAPI_Point(xy[i], xy[i + 1], 0));
            return line;
        }

        [Fact]
        public void NonReferencedAlignmentIsStoredAndReadBack()
        {
            List<KeyValuePair<string, string>> attributes = new List<KeyValuePair<string, string>> { new KeyValuePair<string, string>("ROAD", "E6") };
            Task task = TaskConnectionManager.CreateNonReferencedAlignmentTask(m_owner, NewAlignment("Centre"), attributes, Guid.Empty);
            Alignment read = task.GetAlignment();
            Assert.Equal(("Centre", 2, 1), (read.Name, read.HorizontalAlignmentElementList.Count, read.VerticalAlignmentElementList.Count));
            Assert.Equal("E6", task.GetProperty("ROAD"));

            TaskFolder folder = TaskConnectionManager.CreateTaskFolder("Alignments", null);
            // Passing a TaskFolder instead of a Guid files the new task in that folder; the name
            // still comes from the alignment.
            Assert.Equal("Filed", TaskConnectionManager.CreateNonReferencedAlignmentTask(m_owner, NewAlignment("Filed"), attributes, folder).Name);
        }

        [Fact]
        public void ReferencedAlignmentGetsARefLinkAndIsUpdated()
        {
            Alignment alignment = NewAlignment("Referenced");
            Task task = TaskConnectionManager.CreateReferencedAlignmentTask(m_owner, alignment, AlignmentType.Road, Guid.Empty);
            // The SDK object is tied to its task by hand so that LinkSequenceId can be read.
            alignment.TaskGUID = task.GUID;
            int refLink = alignment.LinkSequenceId;
            Assert.True(refLink > 0);
            // The reference link must find exactly this task among tasks of all categories.
            Assert.Equal(task.GUID, TaskConnectionManager.GetTasksByNetElementId(refLink, DCM_NDAPI.TaskCategories.All).Single().GUID);
            Assert.Single(TaskConnectionManager.GetTaskTypesByNetElementId(refLink, DCM_NDAPI.TaskCategories.All));

            List<VerticalAlignmentPIElement> pis = new List<VerticalAlignmentPIElement> { new VerticalAlignmentPIElement(1, 0, 5, 0), new VerticalAlignmentPIElement(2, 150, 8, 0) };
            // Updates with only the first horizontal element and two vertical PIs. As asserted
            // below, this leaves 1 horizontal element, 0 vertical elements and 2 PIs.
            TaskConnectionManager.UpdateReferencedAlignmentTask(task.GUID, "Renamed", alignment.HorizontalAlignmentElementList.Take(1).ToList(), pis, AlignmentType.Railway);

            string name, objectId;
            int readRefLink;
            List<HorizontalAlignmentElement> horizontal;
            List<VerticalAlignmentElement> vertical;
            List<VerticalAlignmentPIElement> verticalPI;
            AlignmentType type;
            TaskConnectionManager.GetAlignmentCompleteInfo(task.GUID, out name, out objectId, out readRefLink, out horizontal, out vertical, out verticalPI, out type);
            Assert.Equal(("Renamed", refLink, 1, 0, 2, AlignmentType.Railway), (name, readRefLink, horizontal.Count, vertical.Count, verticalPI.Count, type));

            // A whole-alignment update followed by a list update; the final read shows the last
            // call's name and its single vertical element.
            TaskConnectionManager.UpdateReferencedAlignmentTask(task.GUID, alignment, AlignmentType.Road);
            TaskConnectionManager.UpdateReferencedAlignmentTask(task.GUID, "Again", horizontal, alignment.VerticalAlignmentElementList, AlignmentType.Road);
            Alignment read = task.GetAlignment();
            Assert.Equal(("Again", 1, AlignmentType.Road), (read.Name, read.VerticalAlignmentElementList.Count, read.AlignmentType));
        }

        [Fact]
        public void ReferencedAlignmentTakesVerticalPIs()
        {
            Alignment alignment = NewAlignment("PIs");
            // Vertical elements are cleared so that the vertical profile is given only by one PI
            // with radius 400.
            alignment.VerticalAlignmentElementList.Clear();
            alignment.VerticalAlignmentPIElementList.Add(new VerticalAlignmentPIElement(1, 75, 12, 400));
            TaskFolder folder = TaskConnectionManager.CreateTaskFolder("Referenced", null);
            Task task = TaskConnectionManager.CreateReferencedAlignmentTask(m_owner, alignment, AlignmentType.Sea, folder);

            GetAlignmentCommand command = new GetAlignmentCommand { AlignmentTaskGUID = task.GUID, IsHorizontal = true, IsVertical = true };
            // Bypasses the typed API and checks the raw command result fields directly.
            GetAlignmentCommandResult result = (GetAlignmentCommandResult)DCM_NDAPI.Instance.ExecuteCommand(command);
            Assert.Equal((1, "PIs", 4), (result.ErrorCode, result.AlignmentName, result.AlignmentType));
            Assert.Equal(400, result.VerticalElements.Single().Radius);
        }

        [Fact]
        public void GeometryIsSampledAlongTheElements()
        {
            Task task = TaskConnectionManager.CreateNonReferencedAlignmentTask(m_owner, NewAlignment("Sampled"), null, Guid.Empty);
            Alignment alignment = task.GetAlignment();

            List<KeyValuePair<double, Point>> horizontal = alignment.GetHorizontalGeometry(Alignment.CalcOption.UsingStep, 50);
            // A step of 50 over stations 0–150 gives four samples; the last, at station 150, is
            // the end of the northbound element, (100, 50).
            Assert.Equal(new[] { 0.0, 50, 100, 150 }, horizontal.Select(p => p.Key));
            Assert.Equal((100, 50), (horizontal[3].Value.X, horizontal[3].Value.Y));
            // Sample [1] is station 50: 10 + 0.1·50 = 15.
            Assert.Equal(15, alignment.GetVerticalGeometry(Alignment.CalcOption.UsingStep, 50)[1].Value.Y);
            // Both elements are straight, so chord-height sampling keeps only the element ends at
            // 0, 100 and 150. The third point is station 150, elevation 25.
            Assert.Equal(3, alignment.GetFullGeometry(Alignment.CalcOption.UsingChordHeight, 0.01).Count);
            Assert.Equal(25, alignment.GetFullGeometry(Alignment.CalcOption.UsingChordHeight, 0.01)[2].Value.Z);
        }

        [Fact]
        public void StationsAreComputedFromPositionsAndPoints()
        {
            Task task = TaskConnectionManager.CreateNonReferencedAlignmentTask(m_owner, NewAlignment("Stationed"), null, Guid.Empty);
            Alignment alignment = task.GetAlignment();
            Assert.Equal((0, 150), (alignment.StartStation, alignment.EndStation));
            // The position is the station as a fraction of the 0–150 range: 75 → 0.5. Station 300
            // lies beyond the end and gives 1.
            Assert.Equal(0.5, alignment.ComputePositionFromStation(75));
            Assert.Equal(1, alignment.ComputePositionFromStation(300));
            Assert.Equal(75, alignment.ComputeStationFromPosition(0.5));
            Assert.Throws<ArgumentException>(() => alignment.ComputeStationFromPosition(1.5));

            NDAPI_LineString line = LineString(20, 3, 101, 30);
            // (20, 3) projects onto the first element at station 20. (101, 30) projects onto the
            // second element at 100 + 30 = 130.
            Assert.Equal(new[] { 20.0, 130 }, GeometryHelper.ComputeStationNumbers(alignment, line).Select(s => s.Key));
            AlignmentGeometryDescription description = new AlignmentGeometryDescription();
            description.HorizontalElements.Add(Element(1000, 1100, 0, 0, 100, 0));
            // The same point measured against an element whose stations start at 1000 gives 1000 +
            // 20.
            Assert.Equal(1020, GeometryHelper.ComputeStationNumbers(description, line).First().Key);
        }

        [Fact]
        public void AlignmentMistakesAreReported()
        {
            Assert.Equal(ErrorCode.InvalidParam, Assert.Throws<Exception>(() => TaskConnectionManager.CreateNonReferencedAlignmentTask(m_owner, null, null, Guid.Empty)).Code);
            Assert.Equal(ErrorCode.InvalidParam, Assert.Throws<Exception>(() => TaskConnectionManager.CreateReferencedAlignmentTask(m_owner, null, AlignmentType.Road, Guid.Empty)).Code);
            // The owner is a general design task and not an alignment, so reading one from it
            // reports FeatureNotFound.
            Assert.Equal(ErrorCode.FeatureNotFound, Assert.Throws<Exception>(() => m_owner.GetAlignment()).Code);
            Alignment notAnAlignment = new Alignment { TaskGUID = m_owner.GUID };
            Assert.Equal(ErrorCode.FeatureNotFound, Assert.Throws<Exception>(() => notAnAlignment.GetHorizontalGeometry(Alignment.CalcOption.UsingStep, 1)).Code);
        }
    }
}
