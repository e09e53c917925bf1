using System;
using System.Linq;
using Beldalio.Service.TaskConnector;
using Cyvovo.Beldalio.NDAPI;
using Xunit;

namespace Beldalio.Tests
{
    [Collection("server")]
    public class TaskTests
    {
        private readonly ServerFixture m_fixture;

        public TaskTests(ServerFixture fixture)
        {
            m_fixture = fixture;
        }

        [Fact]
        public void CreatedGeneralDesignTaskIsTheActiveOne()
        {
            GeneralDesignTask created = ServerFixture.NewTask("Active");
            Task active = TaskConnectionManager.GetTasks(DCM_NDAPI.TaskCategories.GeneralDesign, true);
            Assert.Equal(created.GUID, active.GUID);
            Assert.Equal("Active", active.Name);
        }
    }
}
