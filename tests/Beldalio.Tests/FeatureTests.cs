/*
 * Tests creating, updating, deleting and finding features on general design tasks, with and
 * without a session. Inside a session, CreateFeature hands back an external id that UpdateFeature
 * and DeleteTaskResultFeature use. EndSession commits the session's features and Abort drops them.
 * Errors are checked by the ErrorCode on the connector's own Exception type, which the alias makes
 * Assert.Throws match exactly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Beldalio.Service.TaskConnector;
using Cyvovo.Beldalio.NDAPI;
using Cyvovo.Beldalio.Service.Geometry;
using Cyvovo.Beldalio.Service.LocationalAttributes;
using Xunit;
using Exception = Beldalio.Service.TaskConnector.Exception;

namespace Beldalio.Tests
{
    /// <summary>
    /// Joining the "server" collection makes xUnit build the shared fixture first. The constructor
    /// parameter asks for it, and the body is empty because the tests only use its static helpers.
    /// </summary>
    [Collection("server")]
    public class FeatureTests
    {
        public FeatureTests(ServerFixture fixture)
        {
        }

        /// <summary>
        /// Ids keep the order GetResultFeatureIds returns, and the tests compare that order.
        /// </summary>
        private static List<int> ResultIds(Task task)
        {
            return task.GetResultFeatureIds().Select(f => f.Id).ToList();
        }

        [Fact]
        public void OneFeatureGoesIntoTheResultWithItsNewId()
        {
            GeneralDesignTask task = ServerFixture.NewTask();
            Feature feature = ServerFixture.NewFeature("Kerb", ServerFixture.Line(0, 0, 0, 10, 0, 0));
            task.CreateFeature(feature);
            // The feature's own Id is compared after CreateFeature, so the call is expected to set
            // the new id on the object passed in.
            Assert.Equal(new[] { feature.Id }, ResultIds(task));
            Assert.Equal("Kerb", task.GetResultFeatures().Single().Attributes.Single().Value);
        }

        [Fact]
        public void SessionCommitsItsFeaturesOrDropsThemOnAbort()
        {
            GeneralDesignTask task = ServerFixture.NewTask();
            Session session = new Session();
            Assert.True(session.StartSession(task));
            Assert.True(session.IsValidSession());
            Feature first = ServerFixture.NewFeature("First", ServerFixture.Line(0, 0, 0, 1, 0, 0));
            Feature second = ServerFixture.NewFeature("Second", ServerFixture.Line(0, 1, 0, 1, 1, 0));
            Guid firstId, secondId;
            // The out Guid is the external id that later calls in a session use, which is not the
            // feature's Id.
            task.CreateFeature(session, first, out firstId);
            task.CreateFeature(session, second, out secondId);
            // There is no assertion here, so showing the editor inside an open session only has to
            // not throw.
            session.ShowConversionRuleEditor();
            Assert.True(session.EndSession());
            Assert.NotEqual(first.Id, second.Id);
            // Both features appear only after EndSession, in the order they were created.
            Assert.Equal(new[] { first.Id, second.Id }, ResultIds(task));

            Session aborted = new Session();
            aborted.StartSession(task);
            task.CreateFeature(aborted, ServerFixture.NewFeature("Dropped", ServerFixture.Line(0, 2, 0, 1, 2, 0)));
            Assert.True(aborted.Abort());
            Assert.False(aborted.IsValidSession());
            // Only the first session's two features remain; the aborted "Dropped" one never
            // reaches the result.
            Assert.Equal(2, ResultIds(task).Count);
        }

        [Fact]
        public void UpdatedFeatureAndItsLocationalAttributesReachTheResult()
        {
            GeneralDesignTask task = ServerFixture.NewTask();
            Session session = new Session();
            session.StartSession(task);
            Guid externalId;
            task.CreateFeature(session, ServerFixture.NewFeature("Draft", ServerFixture.Line(0, 0, 0, 1, 0, 0)), out externalId);
            Feature final = ServerFixture.NewFeature("Final", ServerFixture.Line(0, 0, 0, 2, 0, 0));
            // These exact values, element 7 at position 0.25, have to come back unchanged from the
            // result.
            final.LocationalAttributes = new List<LocationalAttributeBase> { new PointExtent { NetElementId = 7, Position = 0.25 } };
            // The update is addressed by the external id of the draft. A single result feature
            // with final's Id then shows that the draft was replaced, not added to.
            task.UpdateFeature(session, final, externalId);
            Assert.True(session.EndSession());

            Feature read = task.GetResultFeatures().Single();
            Assert.Equal(("Final", final.Id), (read.Attributes.Single().Value, read.Id));
            PointExtent extent = Assert.IsType<PointExtent>(read.LocationalAttributes.Single());
            Assert.Equal((7, 0.25), (extent.NetElementId, extent.Position));
        }

        [Fact]
        public void ManyFeaturesAreCreatedInOneCall()
        {
            GeneralDesignTask task = ServerFixture.NewTask();
            List<Feature> features = Enumerable.Range(0, 3).Select(i => ServerFixture.NewFeature("F" + i, ServerFixture.Line(i, 0, 0, i, 1, 0))).ToList();
            task.CreateMultiFeatures(features);
            // Each feature gets its id from the single call, and the result keeps the order of the
            // list.
            Assert.Equal(features.Select(f => f.Id), ResultIds(task));
        }

        [Fact]
        public void ResultFeaturesAreDeletedByExternalId()
        {
            GeneralDesignTask task = ServerFixture.NewTask();
            Session session = new Session();
            session.StartSession(task);
            Guid kept, deleted;
            task.CreateFeature(session, ServerFixture.NewFeature("Kept", ServerFixture.Line(0, 0, 0, 1, 0, 0)), out kept);
            task.CreateFeature(session, ServerFixture.NewFeature("Deleted", ServerFixture.Line(0, 1, 0, 1, 1, 0)), out deleted);
            session.EndSession();

            // Deletion uses the external id from the session, not the feature's Id.
            task.DeleteTaskResultFeature(new List<Guid> { deleted });
            Assert.Equal("Kept", task.GetResultFeatures().Single().Attributes.Single().Value);
        }

        [Fact]
        public void TasksAreFoundByTheirResultFeature()
        {
            GeneralDesignTask task = ServerFixture.NewTask("Owner");
            Feature feature = ServerFixture.NewFeature("Owned", new NDAPI_Point(1, 2, 3));
            task.CreateFeature(feature);

            // The owning task is found by the feature id under the GeneralDesign and All
            // categories, and not under Collection.
            Assert.Equal(task.GUID, TaskConnectionManager.GetTaskWithObjectIdAsResult(feature.Id, DCM_NDAPI.TaskCategories.GeneralDesign).GUID);
            Assert.Equal(task.GUID, TaskConnectionManager.GetTasksWithObjectIdAsResult(feature.Id, DCM_NDAPI.TaskCategories.All).Single().GUID);
            Assert.Empty(TaskConnectionManager.GetTasksWithObjectIdAsResult(feature.Id, DCM_NDAPI.TaskCategories.Collection));
        }

        [Fact]
        public void FeatureMistakesAreReported()
        {
            GeneralDesignTask task = ServerFixture.NewTask();
            Guid externalId;
            // The session was never started, so InvalidSession is expected even though the
            // geometry is also null. An empty Feature gives InvalidParam, and reading
            // LocationalAttributes of an unsaved feature gives FeatureNotFound.
            Exception error = Assert.Throws<Exception>(() => task.CreateFeature(new Session(), ServerFixture.NewFeature("Lost", null), out externalId));
            Assert.Equal(ErrorCode.InvalidSession, error.Code);
            Assert.Equal(ErrorCode.InvalidParam, Assert.Throws<Exception>(() => task.CreateFeature(new Feature())).Code);
            Assert.Equal(ErrorCode.FeatureNotFound, Assert.Throws<Exception>(() => new Feature().LocationalAttributes).Code);
        }
    }
}
