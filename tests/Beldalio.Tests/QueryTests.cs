/*
 * Tests the queries of a design task whose calculation basis names the source task's two result
 * features. It reads and writes query object id lists, resolves the selected tasks, and gets
 * result features in full, per selected task and clipped by a location box. It also computes
 * lengths and areas. Several tests delete the design task afterwards and expect the same query to
 * throw TaskNotFound.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Beldalio.Service.TaskConnector;
using Cyvovo.Beldalio.NDAPI;
using Cyvovo.Beldalio.Service;
using Xunit;
using Exception = Beldalio.Service.TaskConnector.Exception;

namespace Beldalio.Tests
{
    /// <summary>
    /// A source task with a 10 m line and a 4 m by 4 m surface in its result, and a design task whose
    /// calculation basis holds both.
    /// </summary>
    [Collection("server")]
    public class QueryTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so these initializers and the constructor give
        /// every test its own fresh source and design tasks.
        /// </summary>
        private readonly GeneralDesignTask m_source = ServerFixture.NewTask("Source");
        private readonly GeneralDesignTask m_design = ServerFixture.NewTask("Design");
        private readonly Feature m_line = ServerFixture.NewFeature("Line", ServerFixture.Line(0, 0, 0, 10, 0, 0));
        private readonly Feature m_surface = ServerFixture.NewFeature("Surface", ServerFixture.Tin(4, 0, 0));

        public QueryTests(ServerFixture fixture)
        {
            m_source.CreateMultiFeatures(new List<Feature> { m_line, m_surface });
            // The calculation basis is a list of feature id strings. The query selects the source
            // task because it holds those features.
            m_design.CalculationBasis = new List<string> { m_line.Id.ToString(), m_surface.Id.ToString() };
        }

        private static LocationQuery Box(double minX, double minY, double maxX, double maxY)
        {
            // Only the x and y bounds are set; no height range is given.
            return new LocationQuery { MinX = minX, MinY = minY, MaxX = maxX, MaxY = maxY };
        }

        [Fact]
        public void QueryObjectIdsAreReadAndWritten()
        {
            Assert.Equal(new[] { m_line.Id.ToString(), m_surface.Id.ToString() }, m_design.CalculationBasis);
            m_design.IllustrationObjects = new List<string> { m_line.Id.ToString() };
            // The list set through IllustrationObjects is read back under the key
            // "ILLUSTRATIONOBJECTS".
            Assert.Equal(new[] { m_line.Id.ToString() }, m_design.GetTaskQueryObjectIDs("ILLUSTRATIONOBJECTS"));
            // The key "CALCBASYS" is expected to be rejected with QueryIsNotValid.
            Assert.Equal(ErrorCode.QueryIsNotValid, Assert.Throws<Exception>(() => m_design.GetTaskQueryObjectIDs("CALCBASYS")).Code);
        }

        [Fact]
        public void QuerySelectsTheTasksThatHoldItsObjects()
        {
            Task selected = m_design.CalculationBasisQuery.SelectedTasks.Single();
            Assert.Equal((m_source.GUID, DCM_NDAPI.TaskCategories.GeneralDesign), (selected.GUID, selected.Category));
            // No illustration objects are set in this test, so that query selects no task.
            Assert.Empty(m_design.IllustrationObjectsQuery.SelectedTasks);

            string parentId;
            DCM_NDAPI.Instance.CreateTask(DCM_NDAPI.TaskCategories.Collection, "Collections", out parentId, "");
            string childId;
            // The child collection is created under the parent by passing the parent's id string.
            DCM_NDAPI.Instance.CreateTask(DCM_NDAPI.TaskCategories.Collection, "Selection", out childId, parentId);
            // The return value is not used; the lookup by the decoded GUID only has to succeed.
            TaskConnectionManager.GetTaskByGUID(new Guid(DCM_NDAPI.DecodeBase64GUID(parentId)));
            CollectionTask collection = (CollectionTask)TaskConnectionManager.GetTasks(DCM_NDAPI.TaskCategories.Collection, false).ChildTasks.Single();
            // The selection ids are set through the query's Owner, after which the query selects
            // the task that holds the line.
            collection.SelectionQuery.Owner.SetTaskQueryObjectIDs("SELECTION", new List<string> { m_line.Id.ToString() });
            Assert.Equal(m_source.GUID, collection.SelectionQuery.SelectedTasks.Single().GUID);
        }

        [Fact]
        public void ResultFeaturesOfATaskAndOfItsQuery()
        {
            Assert.Equal(new[] { m_line.Id, m_surface.Id }, m_source.GetResultFeatures().Select(f => f.Id));
            // The design task has no results of its own; its features are reached only through its
            // queries.
            Assert.Empty(m_design.GetResultFeatureIds());

            Query query = m_design.CalculationBasisQuery;
            Assert.Equal(new[] { "Line", "Surface" }, query.ResultFeatures.Select(f => f.Attributes.Single().Value));
            Assert.Equal(new[] { m_line.Id, m_surface.Id }, query.ResultFeatureIds.Select(f => f.Id));
            // With these flags the features come back without geometry and without attributes,
            // while ConvertedResultFeatures still carries geometry.
            Assert.Null(query.GetResultFeatures(false, true, true).First().Geometry);
            Assert.Empty(query.GetResultFeatures(false, true, true).First().Attributes);
            Assert.NotNull(query.ConvertedResultFeatures.First().Geometry);
            Assert.Equal("Line", query.GetResultFeaturesWithAttributesAsStrings().First().Attributes.Single().Value);
        }

        [Fact]
        public void QueryResultIsSplitPerSelectedTask()
        {
            Query query = m_design.CalculationBasisQuery;
            KeyValuePair<Task, FeatureSet> split = query.ResultFeaturesBySelectedTask.Single();
            Assert.Equal(m_source.GUID, split.Key.GUID);
            Assert.Equal(2, split.Value.Count);
            Assert.Equal(2, query.ResultFeatureIdsBySelectedTask.Single().Value.Count);
            Assert.Equal(2, query.GetResultFeaturesForSelectedTask(m_source).Count);
            // The design task is not among the selected tasks, so asking for it gives an empty
            // list.
            Assert.Empty(query.GetResultFeatureIdsForSelectedTask(m_design));

            m_design.Delete(Task.DeleteMode.DeleteTaskDefinition);
            // The query object outlives its deleted task, and from then on its calls throw
            // TaskNotFound.
            Assert.Equal(ErrorCode.TaskNotFound, Assert.Throws<Exception>(() => query.GetResultFeaturesForSelectedTask(m_source)).Code);
        }

        [Fact]
        public void InputFeaturesAreClippedByTheLocationQuery()
        {
            // The box from x 5 to 12 around y = 0 meets the line, which runs from 0 to 10, but not
            // the surface, which runs from 0 to 4. Without clipping, both features are returned.
            m_design.CalculationBasisQuery.LocationQuery = Box(5, -1, 12, 1);
            Assert.Equal(5, m_design.CalculationBasisQuery.LocationQuery.MinX);
            Assert.Equal(new[] { m_line.Id }, m_design.GetClippedFeaturesFromInputQuery().Select(f => f.Id));
            Assert.Equal(2, m_design.GetClippedFeaturesFromInputQuery(Task.ClippingMode.NO_CLIPPING).Count);

            // The box from (1,1) to (3,3) lies inside the surface and away from the line at y = 0,
            // so only the surface is returned.
            KeyValuePair<Task, FeatureSet> clipped = m_design.CalculationBasisQuery.GetClippedFeaturesBySelectedTask(Box(1, 1, 3, 3)).Single();
            Assert.Equal(m_surface.Id, clipped.Value.Single().Id);

            m_design.Delete(Task.DeleteMode.DeleteTaskDefinition);
            Assert.Equal(ErrorCode.TaskNotFound, Assert.Throws<Exception>(() => m_design.GetClippedFeaturesFromInputQuery()).Code);
        }

        [Fact]
        public void QuantitiesComeFromTheGeometry()
        {
            // The line is 10 m long and the surface is 4 by 4 = 16 m².
            Assert.Equal(10, m_line.Quantities.length);
            Assert.Equal(16, m_surface.Quantities.area);
            // A box far from the line leaves a length of 0.
            Assert.Equal(0, m_line.ComputeQuantities(Box(20, 20, 30, 30)).length);

            FeatureSet features = m_source.GetResultFeatures();
            Assert.Equal(new[] { 10.0, 0 }, features.Quantities.Select(q => q.length));
            Assert.Equal(16, features[1].Quantities.area);
            Assert.Equal(new[] { 0.0, 0 }, features.ComputeQuantities(Box(-1, -1, 1, 1)).Select(q => q.area));

            // Adding length and area over both features gives 10 + 16 = 26. Through the query the
            // total is the same.
            Assert.Equal(26, m_source.Quantities.Sum(q => q.length + q.area));
            Assert.Equal(16, m_source.ComputeQuantities(Box(-1, -1, 5, 5)).Sum(q => q.length + q.area));
            Assert.Equal(26, m_design.CalculationBasisQuery.Quantities.Sum(q => q.length + q.area));
            Assert.Equal(10, m_design.CalculationBasisQuery.ComputeQuantities(Box(-1, -1, 11, 1)).Sum(q => q.length + q.area));

            m_design.Delete(Task.DeleteMode.DeleteTaskDefinition);
            Assert.Equal(ErrorCode.TaskNotFound, Assert.Throws<Exception>(() => m_design.CalculationBasisQuery.Quantities).Code);
        }
    }
}
