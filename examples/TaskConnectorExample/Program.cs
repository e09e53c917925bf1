/*
 * A command-line example that first connects the shared BeldalioClient instance and only then uses
 * TaskConnectionManager. It registers the template folder, creates a task from one of its
 * sub-folders, and writes two features between StartSession and EndSession. After the session ends
 * it prints the task's result features and disconnects. The exit code is 2 for missing arguments,
 * 1 when the connection fails, and 0 otherwise.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Beldalio.Service.TaskConnector;
using Cyvovo.Beldalio.Service.Client;
using Cyvovo.Beldalio.Service.Geometry;

namespace TaskConnectorExample
{
    /// <summary>
    /// Creates a general design task from a template, writes two features into it in a session
    /// and prints what the server holds afterwards.
    /// Arguments: TEMPLATE_FOLDER [ADDRESS [PORT]]; the template folder's sub-folders are the templates.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: TaskConnectorExample TEMPLATE_FOLDER [ADDRESS [PORT]]");
                return 2;
            }
            string address = args.Length > 1 ? args[1] : "127.0.0.1";
            // The address is passed only together with a port; with two arguments the
            // parameterless Connect is used, and args[1] is ignored.
            bool connected = args.Length > 2 ? BeldalioClient.Instance.Connect(address, ushort.Parse(args[2])) : BeldalioClient.Instance.Connect();
            if (!connected)
            {
                Console.Error.WriteLine("The server cannot be reached.");
                return 1;
            }

            TaskConnectionManager.RegisterGeneralDesignTaskTemplate("Default", "Example", args[0]);
            // The template name is the folder name of the first sub-folder found under args[0].
            // First throws when that folder has no sub-folders.
            string template = Path.GetFileName(Directory.GetDirectories(args[0]).First());
            GeneralDesignTask task = TaskConnectionManager.CreateGeneralDesignTask("Example road", template, Guid.Empty);
            Console.WriteLine("Task {0} ({1}) from template {2}", task.Name, task.GUID, template);

            Session session = new Session();
            session.StartSession(task);
            task.CreateFeature(session, NewFeature("Left kerb", 0, 0, 100, 0));
            task.CreateFeature(session, NewFeature("Right kerb", 0, 7, 100, 7));
            session.EndSession();

            foreach (Feature feature in task.GetResultFeatures())
                Console.WriteLine("Feature {0}: {1}", feature.Id, string.Join(", ", feature.Attributes.Select(a => a.Key + "=" + a.Value)));

            TaskConnectionManager.Disconnect();
            return 0;
        }

        /// <summary>
        /// Builds a straight line of two vertices with NAME set to the given name and LAYER fixed
        /// to Kerbs. For example, the left kerb runs from (0, 0) to (100, 0), and the right kerb
        /// runs parallel to it 7 units along y.
        /// </summary>
        private static Feature NewFeature(string name, double x1, double y1, double x2, double y2)
        {
            NDAPI_Polyline line = new NDAPI_Polyline();
            line.AppendVertex(x1, y1, 0, 0);
            line.AppendVertex(x2, y2, 0, 0);
            return new Feature
            {
                Attributes = new List<KeyValuePair<string, string>> { new KeyValuePair<string, string>("NAME", name), new KeyValuePair<string, string>("LAYER", "Kerbs") },
                Geometry = line
            };
        }
    }
}
