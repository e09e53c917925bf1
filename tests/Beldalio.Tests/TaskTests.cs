/*
 * Runs xUnit checks of the task connector against a live server held by a shared fixture. Each
 * test creates its own tasks, folders or templates through TaskConnectionManager and then reads
 * them back. The assertions fix what comes back from the server: identity, child trees,
 * properties, versions, deletion state, and the error codes raised on bad input or with no server
 * present.
 */
using System;
using System.IO;
using System.Linq;
using Beldalio.Service.TaskConnector;
using Cyvovo.Beldalio.NDAPI;
using Xunit;
using Exception = Beldalio.Service.TaskConnector.Exception;

namespace Beldalio.Tests
{
    /// <summary>
    /// Test classes in the same xUnit collection share one fixture instance and do not run in
    /// parallel with each other, so all of them see the same server.
    /// </summary>
    [Collection("server")]
    public class TaskTests
    {
        private readonly ServerFixture m_fixture;

        public TaskTests(ServerFixture fixture)
        {
            m_fixture = fixture;
        }

        [Fact]
        public void TheActiveTaskIsTheOneLastCreated()
        {
            GeneralDesignTask created = ServerFixture.NewTask("Active");
            // Passing the category with true returns a single task rather than a list, and it must
            // be the task just created.
            Assert.Equal(created.GUID, TaskConnectionManager.GetTasks(DCM_NDAPI.TaskCategories.GeneralDesign, true).GUID);
            Assert.Equal(created.GUID, TaskConnectionManager.GetGeneralDesignTasks("", false).GUID);
            // No Collection-category task is ever created here, so the lookup comes back null
            // instead of throwing.
            Assert.Null(TaskConnectionManager.GetTasks(DCM_NDAPI.TaskCategories.Collection, false));
        }

        [Fact]
        public void TaskByGuidComesWithItsChildTreeOnlyWhenAsked()
        {
            GeneralDesignTask parent = ServerFixture.NewTask("Parent");
            GeneralDesignTask child = TaskConnectionManager.CreateGeneralDesignTask("Child", ServerFixture.Template, parent.GUID);

            // The one-argument lookup leaves ChildTasks empty even though a child exists; only the
            // overload with true fills it in.
            Assert.Empty(TaskConnectionManager.GetTaskByGUID(parent.GUID).ChildTasks);
            Task read = TaskConnectionManager.GetTaskByGUID(parent.GUID, true);
            Assert.Equal(child.GUID, Assert.Single(read.ChildTasks).GUID);
        }

        [Fact]
        public void TaskIdentityIsWhatTheServerSent()
        {
            GeneralDesignTask task = ServerFixture.NewTask("Identity");
            Task read = TaskConnectionManager.GetTaskByGUID(task.GUID);
            // Comparing tuples checks name, ID and time in one assertion, so any field that
            // differs fails it.
            Assert.Equal(("Identity", task.ID, task.Time), (read.Name, read.ID, read.Time));
            Assert.Equal(Task.TypeOfTask.SINGLE, read.TaskType);
            Assert.Equal(DCM_NDAPI.TaskCategories.GeneralDesign, task.Category);
            Assert.Equal("GENERALDESIGNTASK", read.ToolType);
        }

        [Fact]
        public void TasksAreCreatedInFolders()
        {
            TaskFolder parent = TaskConnectionManager.CreateTaskFolder("Projects", null);
            TaskFolder folder = TaskConnectionManager.CreateTaskFolder("Roads", parent);
            Assert.Equal("Roads", folder.Name);
            Assert.Equal("InFolder", TaskConnectionManager.CreateGeneralDesignTask("InFolder", ServerFixture.Template, folder).Name);
        }

        [Fact]
        public void ClassificationsNestInASet()
        {
            ClassificationSetTask set = TaskConnectionManager.CreateClassificationSetTask("Set", Guid.Empty);
            ClassificationTask first = set.CreateClassificationTask("First");
            ClassificationTask nested = first.CreateClassificationTask("Nested");
            set.CreateClassificationTask("Second");

            Assert.Equal(nested.GUID, Assert.Single(first.ChildTasks).GUID);
            // Children are listed in creation order, and a grandchild does not appear at the set's
            // top level.
            Assert.Equal(new[] { "First", "Second" }, set.ChildTasks.Select(t => t.Name));
            // After the server reread, the same order and the same nesting must still hold.
            set.RetrieveClassificationTasks();
            Assert.Equal(new[] { "First", "Second" }, set.ChildTasks.Select(t => t.Name));
            Assert.Equal("Nested", set.ChildTasks[0].ChildTasks.Single().Name);
            Assert.Equal(DCM_NDAPI.TaskCategories.Classification, set.ChildTasks[0].Category);
        }

        [Fact]
        public void PropertiesAreReadAndWrittenThroughTheTypedShortcuts()
        {
            ClassificationTask task = TaskConnectionManager.CreateClassificationSetTask("Codes", Guid.Empty).CreateClassificationTask("Code");
            // Properties stays null until the first property is set, not an empty collection.
            Assert.Null(task.Properties);
            Version before = task.Version;

            // The Code setter writes the CODE property, which GetProperty("CODE") reads back
            // below.
            task.Code = "LED.JEA";
            task.SetProperty("SCOPE", "All");
            // A second write to SCOPE replaces the first, so the count below is 2 (CODE and
            // SCOPE), not 3.
            task.SetProperty("SCOPE", "Part");

            Assert.Equal("LED.JEA", task.GetProperty("CODE"));
            Assert.Equal("Part", task.Scope);
            Assert.Equal(2, task.Properties.Count);
            Assert.Null(task.GetProperty("NOSUCH"));
            // Each property write must raise the task's Version above the value read before the
            // writes.
            Assert.True(task.Version > before);
            Assert.Equal(new Version(1, 3, 0, 0), task.TaskTypeDefinitionVersion);
        }

        [Fact]
        public void DeletedTaskIsGoneUntilRestored()
        {
            GeneralDesignTask task = ServerFixture.NewTask("Deleted");
            task.Delete(Task.DeleteMode.DeleteTaskDefinition);
            // Once the definition is deleted, even reading Version fails with the connector's
            // Exception.
            Assert.Throws<Exception>(() => task.Version);

            task.UnDelete();
            Assert.Equal("Deleted", TaskConnectionManager.GetTaskByGUID(task.GUID).Name);
            // Undeleting a task that is no longer deleted raises TaskCouldNotBeUnDeleted.
            Assert.Equal(ErrorCode.TaskCouldNotBeUnDeleted, Assert.Throws<Exception>(() => task.UnDelete()).Code);
        }

        [Fact]
        public void TaskWithChildrenKeepsItsDefinition()
        {
            GeneralDesignTask parent = ServerFixture.NewTask("Parent");
            TaskConnectionManager.CreateGeneralDesignTask("Child", ServerFixture.Template, parent.GUID);
            // A task that still has a child cannot lose its definition, so the delete is refused.
            Exception error = Assert.Throws<Exception>(() => parent.Delete(Task.DeleteMode.DeleteTaskDefinition));
            Assert.Equal(ErrorCode.CannotDeleteTaskWithSuccessors, error.Code);
        }

        [Fact]
        public void TemplatesAreRegisteredAndUnregistered()
        {
            Assert.True(TaskConnectionManager.IsRegisterGeneralDesignTaskTemplate("Default", "Roads"));
            Assert.False(TaskConnectionManager.IsRegisterGeneralDesignTaskTemplate("Default", "Bridges"));

            // The Bridge folder under TemplateSource is the template that the registration below
            // makes available by that name.
            Directory.CreateDirectory(Path.Combine(m_fixture.TemplateSource, "Bridge"));
            TaskConnectionManager.RegisterGeneralDesignTaskTemplate("Default", "Bridges", m_fixture.TemplateSource);
            Assert.Equal("Span", TaskConnectionManager.CreateGeneralDesignTask("Span", "Bridge", Guid.Empty).Name);
            TaskConnectionManager.UnregisterGeneralDesignTaskTemplate("Default", "Bridges");
            Assert.False(TaskConnectionManager.IsRegisterGeneralDesignTaskTemplate("Default", "Bridges"));
            // Removing the folder restores TemplateSource to its state before the test.
            Directory.Delete(Path.Combine(m_fixture.TemplateSource, "Bridge"));
        }

        [Fact]
        public void TemplateMistakesAreReported()
        {
            Exception missing = Assert.Throws<Exception>(() => TaskConnectionManager.RegisterGeneralDesignTaskTemplate("Default", "None", "/no/such/folder"));
            Assert.Equal(ErrorCode.TemplateFolderDoesNotExist, missing.Code);
            Exception unknown = Assert.Throws<Exception>(() => TaskConnectionManager.CreateGeneralDesignTask("Task", "NoSuchTemplate", Guid.Empty));
            Assert.Equal(ErrorCode.NoTemplate, unknown.Code);
        }

        /// <summary>
        /// Neither call below reports a successful result; the test fixes which error code each one
        /// gives when there is no server.
        /// </summary>
        [Fact]
        public void CallsWithoutAServerSayItIsNotRunning()
        {
            m_fixture.WithoutServer(() =>
            {
                Exception error = Assert.Throws<Exception>(() => ServerFixture.NewTask());
                // Creating a task still reports NoTemplate, not the not-running code.
                Assert.Equal(ErrorCode.NoTemplate, error.Code);
                error = Assert.Throws<Exception>(() => TaskConnectionManager.GetTasks(DCM_NDAPI.TaskCategories.All, false));
                Assert.Equal(ErrorCode.QuadriIsNotRunning, error.Code);
                // The exact message text is part of what is checked, so rewording it breaks this
                // test.
                Assert.Equal("NP or Quadri is not running.", error.Message);
            });
        }
    }
}
