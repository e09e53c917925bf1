using System;
using System.Collections.Generic;
using System.IO;
using Beldalio.Service.TaskConnector;
using BeldalioServer;
using Cyvovo.Beldalio.Service;
using Cyvovo.Beldalio.Service.Client;
using Cyvovo.Beldalio.Service.Geometry;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Beldalio.Tests
{
    /// <summary>
    /// The stand-in server, in-process on the port the client falls back to, with a general design
    /// template registered. BeldalioClient is one instance, so the tests that use it run one by one.
    /// </summary>
    public sealed class ServerFixture : IDisposable
    {
        public const string Template = "Road";

        public ServerFixture()
        {
            Server = new Server(Server.DefaultPort);
            Server.Start();
            TemplateSource = Path.Combine(Path.GetTempPath(), "beldalio-templates-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(TemplateSource, Template));
            TaskConnectionManager.RegisterGeneralDesignTaskTemplate("Default", "Roads", TemplateSource);
        }

        public Server Server { get; }

        public string TemplateSource { get; }

        /// <summary>
        /// Runs the action while no server listens, then listens again.
        /// </summary>
        public void WithoutServer(Action action)
        {
            Server.Stop();
            BeldalioClient.Instance.Disconnect();
            try
            {
                action();
            }
            finally
            {
                Server.Start();
            }
        }

        public static GeneralDesignTask NewTask(string name = "Task")
        {
            return TaskConnectionManager.CreateGeneralDesignTask(name, Template, Guid.Empty);
        }

        public static NDAPI_Polyline Line(params double[] xyz)
        {
            NDAPI_Polyline line = new NDAPI_Polyline();
            for (int i = 0; i + 2 < xyz.Length; i += 3)
                line.AppendVertex(xyz[i], xyz[i + 1], xyz[i + 2], 0);
            return line;
        }

        /// <summary>
        /// A TIN of two triangles over the square from (0, 0) to (size, size), rising by slope in x.
        /// </summary>
        public static NDAPI_TinSurface Tin(double size, double baseHeight, double slope)
        {
            NDAPI_TinSurface tin = new NDAPI_TinSurface();
            tin.AddVertex(0, 0, baseHeight);
            tin.AddVertex(size, 0, baseHeight + slope * size);
            tin.AddVertex(size, size, baseHeight + slope * size);
            tin.AddVertex(0, size, baseHeight);
            foreach (uint index in new uint[] { 0, 1, 2, 0, 2, 3 })
                tin.AddIndex(index);
            return tin;
        }

        public static Feature NewFeature(string name, Geometry geometry)
        {
            return new Feature { Attributes = new List<KeyValuePair<string, string>> { new KeyValuePair<string, string>("NAME", name) }, Geometry = geometry };
        }

        public void Dispose()
        {
            BeldalioClient.Instance.Disconnect();
            Server.Dispose();
            Directory.Delete(TemplateSource, true);
        }
    }

    [CollectionDefinition("server")]
    public class ServerCollection : ICollectionFixture<ServerFixture>
    {
    }
}
