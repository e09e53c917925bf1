/*
 * Tests for the client connection singleton and for command plumbing against the shared server.
 * They open, drop and reset the connection, resend a command after the server closed every socket,
 * restore default settings, and check argument guards on commands.
 */
using System;
using System.IO;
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
            // The singleton may still be connected from earlier tests in the collection, so the
            // test starts from a known disconnected state.
            client.Disconnect();
            Assert.False(client.IsConnected);
            Assert.True(client.Connect());
            Assert.True(client.IsConnected);
            // Reset(true) leaves the client connected; Reset(false) leaves it disconnected.
            client.Reset(true);
            Assert.True(client.IsConnected);
            client.Reset(false);
            Assert.False(client.IsConnected);
            Assert.True(client.Connect("127.0.0.1", (ushort)Server.DefaultPort));
            client.Disconnect();
            // The .invalid top-level domain never resolves, so Connect must return false rather
            // than throw.
            Assert.False(client.Connect("no-such-host.invalid", (ushort)Server.DefaultPort));
        }

        [Fact]
        public void CommandGetsItsAnswerAgainAfterTheServerDroppedTheConnection()
        {
            BeldalioClient.Instance.Connect();
            IsTaskTemplateRegisteredCommand command = new IsTaskTemplateRegisteredCommand { TaskTypeTag = "GENERALDESIGNTASK", TemplateFolderName = "Roads" };
            BeldalioClient.Instance.ProcessCommand(command);
            Assert.True(((IsTaskTemplateRegisteredCommandResult)command.Result).IsRegistered);

            // Server.Stop closes every accepted socket and Start listens again, so the next
            // command only gets its answer if the client notices the dropped connection and
            // reconnects.
            m_fixture.Server.Stop();
            m_fixture.Server.Start();
            IsTaskTemplateRegisteredCommand again = new IsTaskTemplateRegisteredCommand { TaskTypeTag = "GENERALDESIGNTASK", TemplateFolderName = "Roads" };
            BeldalioClient.Instance.ProcessCommand(again);
            Assert.True(((IsTaskTemplateRegisteredCommandResult)again.Result).IsRegistered);
        }

        [Fact]
        public void DefaultSettingsAreRestoredWithoutLeavingTheScript()
        {
            // A stale file is written first so the assertion shows that DefaultRegistrySettings
            // removes it.
            File.WriteAllText("NDAPI-defaults.REG", "stale");
            Assert.True(RegistryHelper.DefaultRegistrySettings());
            Assert.False(File.Exists("NDAPI-defaults.REG"));
            BeldalioClient.Instance.Reset(false);
            Assert.True(BeldalioClient.Instance.Connect());
        }

        [Fact]
        public void CommandsCheckTheirArguments()
        {
            Assert.Throws<ArgumentNullException>(() => new SetLocationalAttributesCommand().Invoke(null));
            Assert.Throws<ArgumentNullException>(() => new DesignShapeTrenchesFeaturesCommand().TaskGUIDs = null);
        }
    }
}
