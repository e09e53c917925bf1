using System;
using System.IO;
using System.Linq;
using BeldalioServer;
using Cyvovo.Beldalio.Service.Client;
using Cyvovo.Beldalio.Service.Commands;
using Xunit;

namespace Beldalio.Tests
{
    [Collection("server")]
    public class ClientTests
    {
        private readonly ServerFixture m_fixture;

        public ClientTests(ServerFixture fixture)
        {
            m_fixture = fixture;
        }

        [Fact]
        public void ConnectionIsOpenedDroppedAndReset()
        {
            BeldalioClient client = BeldalioClient.Instance;
            client.Disconnect();
            Assert.False(client.IsConnected);
            Assert.True(client.Connect());
            Assert.True(client.IsConnected);
            client.Reset(true);
            Assert.True(client.IsConnected);
            client.Reset(false);
            Assert.False(client.IsConnected);
            Assert.True(client.Connect("127.0.0.1", (ushort)Server.DefaultPort));
            client.Disconnect();
            Assert.False(client.Connect("no-such-host.invalid", (ushort)Server.DefaultPort));
        }

        [Fact]
        public void CommandGetsItsAnswerAgainAfterTheServerDroppedTheConnection()
        {
            BeldalioClient.Instance.Connect();
            IsTaskTemplateRegisteredCommand command = new IsTaskTemplateRegisteredCommand { TaskTypeTag = "GENERALDESIGNTASK", TemplateFolderName = "Roads" };
            BeldalioClient.Instance.ProcessCommand(command);
            Assert.True(((IsTaskTemplateRegisteredCommandResult)command.Result).IsRegistered);

            m_fixture.Server.Stop();
            m_fixture.Server.Start();
            IsTaskTemplateRegisteredCommand again = new IsTaskTemplateRegisteredCommand { TaskTypeTag = "GENERALDESIGNTASK", TemplateFolderName = "Roads" };
            BeldalioClient.Instance.ProcessCommand(again);
            Assert.True(((IsTaskTemplateRegisteredCommandResult)again.Result).IsRegistered);
        }

        [Fact]
        public void DefaultSettingsAreRestoredWithoutLeavingTheScript()
        {
            File.WriteAllText("NDAPI-defaults.REG", "stale");
            Assert.True(RegistryHelper.DefaultRegistrySettings());
            Assert.False(File.Exists("NDAPI-defaults.REG"));
            BeldalioClient.Instance.Reset(false);
            Assert.True(BeldalioClient.Instance.Connect());
        }

        public static TheoryData<string> CommandNames => new TheoryData<string>(CommandStreamTests.CommandTypes.Select(c => (string)c[0]));

        /// <summary>
        /// Each command is answered and read in step: the next command on the connection still
        /// gets its own answer.
        /// </summary>
        [Theory]
        [MemberData(nameof(CommandNames))]
        public void EveryCommandIsAnsweredByTheServer(string name)
        {
            BeldalioClient.Instance.Connect();
            ICommand command = CommandStreamTests.NewCommand(name);
            Assert.True(new ClientCommandInvokerStrategy(BeldalioClient.Instance.Socket).Invoke(command));
            VersionNumberCommand next = new VersionNumberCommand();
            BeldalioClient.Instance.ProcessCommand(next);
            Assert.Equal(0, next.Result.ErrorCode);
        }

        [Fact]
        public void ModuleAndLicenceChecksAreRefused()
        {
            CheckModuleStatusCommand status = new CheckModuleStatusCommand { ModuleName = "Design", MajorVersion = 1 };
            UseModuleLoginCommand login = new UseModuleLoginCommand();
            BeldalioClient.Instance.ProcessCommand(status);
            BeldalioClient.Instance.ProcessCommand(login);
            Assert.NotEqual(0, status.Result.ErrorCode);
            Assert.NotEqual(0, login.Result.ErrorCode);
        }

        [Fact]
        public void CommandsCheckTheirArguments()
        {
            Assert.Throws<ArgumentNullException>(() => new SetLocationalAttributesCommand().Invoke(null));
            Assert.Throws<ArgumentNullException>(() => new DesignShapeTrenchesFeaturesCommand().TaskGUIDs = null);
        }
    }
}
