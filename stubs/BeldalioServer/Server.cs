// Stand-in for the modelling server application: not the real server, just enough of one for the
// SDK to run from end to end.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Cyvovo.Beldalio.Service.Commands;
using Cyvovo.Beldalio.Service.Streaming;

namespace BeldalioServer
{
    /// <summary>
    /// Accepts connections on loopback and answers each request with the project's own framing:
    /// it reads the command id from the header, creates that command, decodes it, lets the model
    /// handle it and sends its result back.
    /// </summary>
    public sealed class Server : IDisposable
    {
        public const int DefaultPort = 8080;

        private static readonly Dictionary<int, Type> CommandTypes = typeof(ICommand).Assembly.GetTypes()
            .Where(t => typeof(ICommand).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
            .ToDictionary(t => (int)((ICommand)Activator.CreateInstance(t)).CommandId);

        private readonly TcpListener m_listener;
        private readonly List<Socket> m_clients = new List<Socket>();

        public Server(int port)
        {
            m_listener = new TcpListener(IPAddress.Loopback, port);
        }

        public Model Model { get; } = new Model();

        public int Port
        {
            get { return ((IPEndPoint)m_listener.LocalEndpoint).Port; }
        }

        public void Start()
        {
            m_listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Stops listening and drops every open connection.
        /// </summary>
        public void Stop()
        {
            m_listener.Stop();
            lock (m_clients)
            {
                m_clients.ForEach(c => c.Close());
                m_clients.Clear();
            }
        }

        public void Dispose()
        {
            Stop();
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    Socket client = m_listener.AcceptSocket();
                    client.NoDelay = true;
                    lock (m_clients)
                        m_clients.Add(client);
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private void Serve(Socket client)
        {
            using (client)
            {
                while (true)
                {
                    BinaryStream request = new BinaryStream();
                    if (!StreamHelper.ReadCompleteStream(client, request))
                        return;
                    int commandId;
                    request.Read(out commandId);
                    request.Seek(0, SeekOrigin.Begin);
                    ICommand command = (ICommand)Activator.CreateInstance(CommandTypes[commandId]);
                    command.Decode(request);
                    Model.Answer(command);
                    BinaryStream answer = new BinaryStream();
                    command.Result.Encode(answer);
                    if (!StreamHelper.SendStream(client, answer, true))
                        return;
                }
            }
        }
    }
}
