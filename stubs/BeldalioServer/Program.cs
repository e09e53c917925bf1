// Stand-in for the modelling server application: not the real server, just enough of one for the
// SDK to run from end to end.
using System;

namespace BeldalioServer
{
    public static class Program
    {
        /// <summary>
        /// Listens on 127.0.0.1 at the port given, by default the one BeldalioClient falls back to.
        /// </summary>
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : Server.DefaultPort;
            using (Server server = new Server(port))
            {
                server.Start();
                Console.WriteLine("Stand-in server listening on 127.0.0.1:" + server.Port + "; Ctrl+C stops it.");
                System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            }
        }
    }
}
