/*
 * Asks for the status of a module, identified by name and by major and minor version, and gets
 * back only an error code. Encode writes the base header, the name, the two Int32 versions, then
 * the result. Decode reads them back in that order into the properties and then the embedded
 * result.
 */
using System;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
  #region CheckModuleStatusCommand

  public class CheckModuleStatusCommand : BeldalioCommandBase
  {
    public CheckModuleStatusCommand()
    {
      // An empty name and version 0.0 are what gets streamed when a caller sets nothing.
      ModuleName = "";
      MajorVersion = 0;
      MinorVersion = 0;
    }

    public override void Invoke(ICommandInvokerStrategy invokerStrategy)
    {
      invokerStrategy.Invoke(this);
    }

    public override ICommandResult Result => m_result;

    public override CommandIds CommandId => CommandIds.CHECK_MODULE_STATUS;

    public override void Encode(BinaryStream stream)
    {
      base.Encode(stream);

      // The locals only copy the properties; the stream receives one string and two Int32 values.
      String strVal = ModuleName;
      stream.Write(strVal);

      int intVal = MajorVersion;
      stream.Write(intVal);

      intVal = MinorVersion;
      stream.Write(intVal);

      m_result.Encode(stream);
    }

    public override void Decode(BinaryStream stream)
    {
      base.Decode(stream);

      String strVal;
      int intVal;

      stream.Read(out strVal);
      ModuleName = strVal;

      stream.Read(out intVal);
      MajorVersion = intVal;

      stream.Read(out intVal);
      MinorVersion = intVal;

      m_result.Decode(stream);
    }

    public String ModuleName { get; set; }
    public int MajorVersion { get; set; }
    public int MinorVersion { get; set; }

    private CheckModuleStatusCommandResult m_result = new CheckModuleStatusCommandResult();
  }
  #endregion

  #region CheckModuleStatusCommandResult

  public class CheckModuleStatusCommandResult : ICommandResult
  {
    private int m_ErrorCode = -1;

    public CheckModuleStatusCommandResult()
    {
      // Replaces the -1 field initializer, so a fresh result reports 0.
      m_ErrorCode = 0;
    }

    public void Encode(BinaryStream stream)
    {
      stream.Write(m_ErrorCode);
    }

    public void Decode(BinaryStream stream)
    {
      // Reads straight into the backing field.
      stream.Read(out m_ErrorCode);
    }

    public int ErrorCode
    {
      set { m_ErrorCode = value; }
      get { return m_ErrorCode; }
    }
  }

  #endregion
}
