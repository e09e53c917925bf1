namespace Cyvovo.Beldalio.Service.Client
{
  //standard 
  using System;
  using System.Net;
  using System.Net.Sockets;
  using Cyvovo.Beldalio.Service.Commands;


  /// <summary>
  /// BeldalioClient - This is a singleton
  /// </summary>
  public class BeldalioClient
  {
    public static BeldalioClient Instance { get { return m_instance; } }
    private const string ServerIpAddress = "127.0.0.1";

    // the client socket
    protected TcpClient      m_client;
    protected int            m_readTimeout = -1;
    protected int            m_writeTimeout = -1;


    // The server software version
    public Version ServerVersion { get; set; } = new Version(1, 4);

    //No public constructor on this class. We want a singleton here.
    protected BeldalioClient()
    {
        GetPortFromRegistry();
    }
    protected static BeldalioClient m_instance = new BeldalioClient();

    /// <summary>
    /// Blocking method that sends a command to the server and waits for its result.
    /// On failure it reconnects once and retries.
    /// </summary>
    /// <param name="command">The command to invoke.</param>
    public void ProcessCommand(ICommand command)
    {
        // Limits recovery to one reconnect, so a server that keeps failing gives up after two
        // attempts instead of looping.
        bool hasRetried = false;

        while (true)
        {
            // A new strategy is built on each pass because a reconnect replaces the underlying
            // socket.
            ClientCommandInvokerStrategy invoker = new ClientCommandInvokerStrategy(Socket);

            if (invoker.Invoke(command) == false)
            {
                if (!hasRetried)
                {
                    Disconnect();

                    // The port is re-read before reconnecting, so a server restarted on a
                    // different port can still be reached.
                    GetPortFromRegistry();

                    if (!Connect())
                    {
                        break;
                    }

                    hasRetried = true;
                }
                else
                {
                    break;
                }
            }
            else
            {
                // The loop exits silently on success and on failure alike; callers learn the
                // outcome only through the command itself.
                break;
            }
        }
    }

    private ushort _port = 8080;

    /// <summary>
    /// Connects to the default server.
    /// </summary>
    public bool Connect()
    {
      return Connect(ServerIpAddress, _port);
    }

    /// <summary>
    /// Connects to the specified IP Address.
    /// </summary>
    /// <param name="addr">The IP Address to connect to.</param>
    /// <param name="port">The specified port to use.</param>
    public bool Connect(string addr, ushort port)
    {
      // An existing connection is reused as is, even when a different address or port is asked
      // for.
      if (IsConnected) return true;

      try
      {
        IPAddress[] results = Dns.GetHostAddresses(addr);

        foreach (IPAddress result in results)
          if (CreateTcpClient(result, port)) break;
      }
      catch (Exception)
      {
        return false;
      }

      // If resolution returned no addresses, m_client may still be null here.
      return m_client.Connected;
    }

    protected bool CreateTcpClient(IPAddress addr, ushort port)
    {
      bool result = true;

      try
      {
        // A fresh client is built per attempt, matching the address family so IPv6 results also
        // work; the one of a dropped connection or a failed attempt is closed first.
        m_client?.Close();
        m_client = new TcpClient(addr.AddressFamily);
       
        // Set on the socket, which reads -1 as no timeout on every platform.
        m_client.Client.SendTimeout = m_writeTimeout;
        m_client.Client.ReceiveTimeout = m_readTimeout;
        // 1048576 bytes is 1 MiB, sized for large serialized command payloads.
        m_client.SendBufferSize = 1048576;
        m_client.ReceiveBufferSize = 1048576;
        m_client.Connect(addr, port);            // Does not return until connect() has returned
      }
      catch (SocketException)
      {
        result = false;
      }

      return result;
    }


    private void GetPortFromRegistry()
    {
        try
        {
            using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Brimeto\Beldalio\DCMConnect"))
            {
                var storedPort = key?.GetValue("DCMPort");

                if (storedPort != null)
                {
                    // A stored value outside 0..65535 throws here, is swallowed below, and the
                    // previous port is kept.
                    _port = Convert.ToUInt16(storedPort);
                }
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Disconnect from the server.
    /// </summary>
    public void Disconnect()
    {
        if (m_client != null)
        {
            m_client.Close();
            m_client = null;
        }
    }


    /// <summary>
    /// Resets the client.
    /// </summary>
    public void Reset(bool onlyResetPort)
    {
        if(!onlyResetPort) { 
           Disconnect();
        }
        GetPortFromRegistry();
    }




    /// <summary>
    /// Indicates whether or not it is still connected.
    /// </summary>
    public bool IsConnected
    {
      get
      {
        // Polling for writability catches closed sockets that Connected, which only reflects the
        // last operation, would still report as connected.
        return m_client != null && m_client.Client.Poll(1, SelectMode.SelectWrite) && m_client.Connected;
      }
    }


    public TcpClient Client { get { return m_client; } }
    /// <summary>
    /// Throws if called while disconnected, because m_client is null then.
    /// </summary>
    public Socket    Socket { get { return m_client.Client; } }
    public NetworkStream Stream { get { return m_client.GetStream(); } }

    public int       ReadTimeOut { get { return m_readTimeout; } set { m_readTimeout = value; } }
    public int       WriteTimeOut { get { return m_writeTimeout; } set { m_writeTimeout = value; } }
  }
}
