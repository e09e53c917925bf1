/*
 * Bundles several network-element operations into one command, with SubCommand picking the
 * operation from the SUBCMD_ constants 0 to 10. Every operand is written on every call regardless
 * of SubCommand: the task Guid, a geometry, a topology level, a length, and two element/port
 * number pairs. Encode and Decode handle the base part and then those nine values in one fixed
 * order. The result object is not part of this stream.
 */
using System;
using Cyvovo.Beldalio.Service.Streaming;
using Cyvovo.Beldalio.Service.Geometry;

namespace Cyvovo.Beldalio.Service.Commands
{
  public class NetElementCommand : BeldalioCommandBase
  {
    #region Constants

    /// <summary>
    /// Values for SubCommand, which is written as a uint first after the base part; nothing here
    /// rejects a value outside 0 to 10.
    /// </summary>
    public const uint SUBCMD_START_SESSION = 0;
    public const uint SUBCMD_COMMIT_SESSION = 1;
    public const uint SUBCMD_DISMISS_SESSION = 2;
    public const uint SUBCMD_CREATE_REFLINK = 3;
    public const uint SUBCMD_CREATE_NODE = 4;
    public const uint SUBCMD_CONNECT_NETELEMENT = 5;
    public const uint SUBCMD_CREATE_PORT = 6;
    public const uint SUBCMD_CREATE_NODE_WITH_DEF_PORT = 7;
    public const uint SUBCMD_GET_NETELEMENT_LIST = 8;
    public const uint SUBCMD_GET_NETELEMENT_SPATIAL = 9;
    public const uint SUBCMD_DELETE_NETELEMENT = 10;

    #endregion Constants

    #region Fields
    private NetElementCommandResult m_result = new NetElementCommandResult();
    private uint m_subCmd = 0;
    private Guid m_taskGuid = Guid.Empty;
    /// <summary>
    /// Null by default. Encode passes it as-is to Geometry.SaveToStream, and Decode replaces it
    /// with whatever Geometry.CreateFromStream returns.
    /// </summary>
    private Geometry.Geometry m_geo = null;
    private int m_topologyLevel = 0;
    /// <summary>
    /// Shared by RefLinkLen and PortRefLen, so setting either one changes the other; starts at 1.0.
    /// </summary>
    private double m_len = 1.0;
    private int m_netElement1 = 0;
    private int m_portNumber1 = 0;
    private int m_netElement2 = 0;
    private int m_portNumber2 = 0;
    #endregion

    #region API/SPI
    public int NetElement1
    {
      get { return m_netElement1; }
      set { m_netElement1 = value; }
    }

    public int PortNumber1
    {
      get { return m_portNumber1; }
      set { m_portNumber1 = value; }
    }

    public int NetElement2
    {
      get { return m_netElement2; }
      set { m_netElement2 = value; }
    }

    public int PortNumber2
    {
      get { return m_portNumber2; }
      set { m_portNumber2 = value; }
    }

    public uint SubCommand
    {
      get { return m_subCmd; }
      set { m_subCmd = value; }
    }

    public Guid TaskGuid
    {
      get { return m_taskGuid; }
      set { m_taskGuid = value; }
    }

    public Geometry.Geometry Spatial
    {
      get { return m_geo; }
      set { m_geo = value; }
    }

    public int TopologyLevel
    {
      get { return m_topologyLevel; }
      set { m_topologyLevel = value; }
    }

    public double RefLinkLen
    {
      get { return m_len; }
      set { m_len = value; }
    }

    public double PortRefLen
    {
      get { return m_len; }
      set { m_len = value; }
    }

    public override void Invoke(ICommandInvokerStrategy invokerStrategy)
    {
      invokerStrategy.Invoke(this);
    }

    public override ICommandResult Result
    {
      get { return m_result; }
    }

    public override CommandIds CommandId
    {
      get
      {
        return CommandIds.NETELEMENT_COMMAND;
      }
    }

    public override void Encode(BinaryStream stream)
    {
      base.Encode(stream);
      stream.Write(m_subCmd);
      stream.Write(m_taskGuid);
      Cyvovo.Beldalio.Service.Geometry.Geometry.SaveToStream(stream, m_geo);
      stream.Write(m_topologyLevel);
      stream.Write(m_len);
      stream.Write(m_netElement1);
      stream.Write(m_portNumber1);
      stream.Write(m_netElement2);
      stream.Write(m_portNumber2);
    }

    public override void Decode(BinaryStream stream)
    {
      base.Decode(stream);
      // Reads go straight into the fields through out parameters, in exactly the order Encode
      // wrote them. A change to one side must be mirrored in the other, or every later value
      // shifts.
      stream.Read(out m_subCmd);
      stream.Read(out m_taskGuid);
      m_geo = Cyvovo.Beldalio.Service.Geometry.Geometry.CreateFromStream(stream);
      stream.Read(out m_topologyLevel);
      stream.Read(out m_len);
      stream.Read(out m_netElement1);
      stream.Read(out m_portNumber1);
      stream.Read(out m_netElement2);
      stream.Read(out m_portNumber2);
    }
    #endregion
  }
}
