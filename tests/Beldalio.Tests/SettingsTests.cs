/*
 * Tests file import, project files, texture tasks, unit conversion, version numbers and
 * server-side settings through the task connector. Each test instance creates its own uniquely
 * named temporary folder in a field initializer. NewFile writes inputs there, and Dispose deletes
 * the folder with its contents after every test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Beldalio.Service.TaskConnector;
using Cyvovo.Beldalio.Service;
using Xunit;
using Exception = Beldalio.Service.TaskConnector.Exception;

namespace Beldalio.Tests
{
    [Collection("server")]
    public sealed class SettingsTests : IDisposable
    {
        /// <summary>
        /// The GUID in "N" format makes each folder name unique, so tests never share files.
        /// </summary>
        private readonly string m_folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "beldalio-files-" + Guid.NewGuid().ToString("N"))).FullName;

        public SettingsTests(ServerFixture fixture)
        {
        }

        private string NewFile(string name, string content)
        {
            string path = Path.Combine(m_folder, name);
            File.WriteAllText(path, content);
            return path;
        }

        public void Dispose()
        {
            Directory.Delete(m_folder, true);
        }

        [Fact]
        public void ImportedFileIsKeptAsADocument()
        {
            GeneralDesignTask task = ServerFixture.NewTask();
            // The document is keyed by the bare file name, not the full path.
            Assert.True(task.ImportFile(NewFile("terrain.xml", "<surface/>"), "LandXML", "1.2"));
            KeyValuePair<string, byte[]> document = task.Documents.Single();
            Assert.Equal(("terrain.xml", "<surface/>"), (document.Key, Encoding.UTF8.GetString(document.Value)));

            // A missing file gives false rather than an exception. An empty name does throw, with
            // ConversionFilenameIsEmpty.
            Assert.False(task.ImportFile(Path.Combine(m_folder, "missing.xml")));
            Assert.Equal(ErrorCode.ConversionFilenameIsEmpty, Assert.Throws<Exception>(() => task.ImportFile("")).Code);
        }

        [Fact]
        public void ProjectFilesAreAttachedToTheTask()
        {
            GeneralDesignTask task = ServerFixture.NewTask();
            Assert.Empty(task.MiscProjectFiles);
            Assert.Null(task.MainProjectFile);

            // These paths never exist on disk and are still accepted. MainProjectFile, below,
            // rejects an empty or missing path with ArgumentException.
            task.MiscProjectFiles = new List<string> { "/data/a.dwg", "/data/b.dwg" };
            string main = NewFile("main.prj", "project");
            task.MainProjectFile = main;
            Assert.Equal(new[] { "/data/a.dwg", "/data/b.dwg" }, task.MiscProjectFiles);
            Assert.Equal(main, task.MainProjectFile);

            Assert.Throws<ArgumentException>(() => task.MainProjectFile = "");
            Assert.Throws<ArgumentException>(() => task.MainProjectFile = Path.Combine(m_folder, "missing.prj"));
        }

        [Fact]
        public void TextureTaskKeepsTheUrisOfItsFiles()
        {
            GeneralDesignTask parent = ServerFixture.NewTask("Textured");
            string brick = NewFile("brick.png", "brick");
            Guid textureTask;
            Dictionary<string, string> uris;
            TaskConnectionManager.CreateTextureTask(parent.GUID, "Textures", new List<string> { brick }, out textureTask, out uris);
            // Uris are keyed by file name, and each value is the file's absolute file URI.
            Assert.Equal(new Uri(brick).AbsoluteUri, uris["brick.png"]);
            Assert.Equal(textureTask, TaskConnectionManager.FindTextureTask(parent.GUID).GUID);

            TaskConnectionManager.GetTextureUris(textureTask, new List<string> { "brick.png" }, out uris);
            Assert.Equal(new Uri(brick).AbsoluteUri, uris.Single().Value);

            TaskConnectionManager.UpdateTextureFiles(textureTask, new List<string> { NewFile("stone.png", "stone") }, out uris);
            // The update replaces the files, so only stone.png is left. A path that does not exist
            // gives TextureFileNotFound.
            Assert.Equal("stone.png", uris.Single().Key);
            Exception missing = Assert.Throws<Exception>(() => TaskConnectionManager.UpdateTextureFiles(textureTask, new List<string> { Path.Combine(m_folder, "none.png") }, out uris));
            Assert.Equal(ErrorCode.TextureFileNotFound, missing.Code);
        }

        [Fact]
        public void UnitsAreMetresAndConvert()
        {
            UnitSystemQuadri units;
            TaskConnectionManager.GetUnitSystem(out units);
            Assert.Equal((UnitSystem.Metric, DistanceType.Meter), (units.UnitSystem, units.DistanceType));

            double feet;
            // 0.3048 m is exactly one international foot. The comparison is to 9 decimal places to
            // absorb floating-point error.
            TaskConnectionManager.ConvertUnits(DistanceType.Meter, DistanceType.InternationalFoot, 0.3048, out feet);
            Assert.Equal(1, feet, 9);
            List<double> millimetres;
            TaskConnectionManager.ConvertUnits(DistanceType.InternationalFoot, DistanceType.Millimeter, new List<double> { 1, 10 }, out millimetres);
            // 1 ft is 304.8 mm and 10 ft is 3048 mm. Rounding to 9 places removes the
            // floating-point error.
            Assert.Equal(new[] { 304.8, 3048 }, millimetres.Select(v => Math.Round(v, 9)));
        }

        [Fact]
        public void VersionsAreReadAndChecked()
        {
            Version main, connector, plugin, lowest;
            TaskConnectionManager.VersionNumber(out main, out connector);
            // This second call overwrites connector, so the checks below compare against the value
            // from VersionNumberQuadriDll.
            TaskConnectionManager.VersionNumberQuadriDll(out plugin, out connector);
            TaskConnectionManager.LowestApiVersionNumber(out lowest);
            Assert.Equal(typeof(BeldalioServer.Server).Assembly.GetName().Version, main);
            Assert.Equal((connector.Major, connector.Minor), (plugin.Major, plugin.Minor));
            // The lowest API version is expected to be the smaller of the plugin and connector
            // versions.
            Assert.Equal(plugin < connector ? plugin : connector, lowest);

            TaskConnectionManager.VersionNumberCheckFlag(true);
            TaskConnectionManager.Disconnect();
            // After disconnecting, creating a task has to reconnect and succeed with the version
            // check on. The flag is cleared afterwards because the client instance is shared by
            // the whole collection.
            Assert.NotNull(ServerFixture.NewTask());
            TaskConnectionManager.VersionNumberCheckFlag(false);
        }

        [Fact]
        public void ModelInfoAndTogglesComeFromTheServerSettings()
        {
            Assert.Equal("Stand-in model", TaskConnectionManager.ActiveModelInfo.Name);
            Assert.True(TaskConnectionManager.GetFeatureTogglesValue("ShowTextures"));
            Assert.False(TaskConnectionManager.GetFeatureTogglesValue("LegacySections"));
            // An unknown toggle reads as false rather than throwing.
            Assert.False(TaskConnectionManager.GetFeatureTogglesValue("NoSuchToggle"));
        }
    }
}
