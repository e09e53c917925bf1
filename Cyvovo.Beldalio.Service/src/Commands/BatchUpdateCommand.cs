/*
 * Signals the begin or end of a batch of updates through IsBegin. The command streams its flag
 * after the base header and then its result. The result carries its own IsBegin and an error code.
 * Decode reads everything in the same order.
 */
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
  #region BatchUpdateCommand

  public class BatchUpdateCommand : BeldalioCommandBase
  {
    public override void Invoke(ICommandInvokerStrategy invokerStrategy)
    {
      invokerStrategy.Invoke(this);
    }

    public override ICommandResult Result => m_result;

    public override CommandIds CommandId => CommandIds.BATCH_UPDATE;

    public override void Encode(BinaryStream stream)
    {
      base.Encode(stream);

      stream.Write(m_isBegin);
      m_result.Encode(stream);
    }

    public override void Decode(BinaryStream stream)
    {
      base.Decode(stream);

      bool localIsBegin;
      stream.Read(out localIsBegin);
      m_isBegin = localIsBegin;
      m_result.Decode(stream);
    }

    /// <summary>
    /// Defaults to false, so a command sent without setting IsBegin streams false.
    /// </summary>
    private bool m_isBegin = false;
    public bool IsBegin
    {
      set { m_isBegin = value; }
      get { return m_isBegin; }
    }

    private BatchUpdateCommandResult m_result = new BatchUpdateCommandResult();
  }
  #endregion

  #region BatchUpdateCommandResult

  public class BatchUpdateCommandResult : ICommandResult
  {
    /// <summary>
    /// Kept apart from the command's flag; no shown code copies one into the other.
    /// </summary>
    private bool m_isBegin = false;
    private int m_ErrorCode = -1;

    public BatchUpdateCommandResult()
    {
      // Overrides the -1 initializer, so a new result reports 0.
      m_ErrorCode = 0;
    }

    public void Encode(BinaryStream stream)
    {
      // The flag is written before the error code. Decode reads straight into the fields in the
      // same order.
      stream.Write(m_isBegin);
      stream.Write(m_ErrorCode);
    }

    public void Decode(BinaryStream stream)
    {
      stream.Read(out m_isBegin);
      stream.Read(out m_ErrorCode);
    }

    public bool IsBegin
    {
      set { m_isBegin = value; }
      get { return m_isBegin; }
    }

    public int ErrorCode
    {
      set { m_ErrorCode = value; }
      get { return m_ErrorCode; }
    }
  }

  #endregion
}
