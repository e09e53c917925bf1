/*
 * Reply to the design shapes and trenches request. It streams an Int32 error code, then object id,
 * type id and version as Int64, written and read in that order. The error code starts at -100
 * until Decode or a handler sets it; the other three fields start at 0.
 */
using System;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
  public class DesignShapeTrenchesFeaturesCommandResult : ICommandResult
  {
    public DesignShapeTrenchesFeaturesCommandResult()
    {
      m_ErrorCode = -100;
    }

    public void Encode(BinaryStream stream)
    {
      stream.Write(m_ErrorCode);
      stream.Write(m_ObjectId);
      stream.Write(m_TypeId);
      stream.Write(m_Version);
    }

    public void Decode(BinaryStream stream)
    {
      int intVal;
      stream.Read(out intVal);
      m_ErrorCode = intVal;

      long longVal;
      stream.Read(out longVal);
      m_ObjectId = longVal;

      stream.Read(out longVal);
      m_TypeId = longVal;

      stream.Read(out longVal);
      m_Version = longVal;
    }

    /// <summary>
    /// Encode and Decode use these backing fields directly; the properties only wrap them.
    /// </summary>
    private int m_ErrorCode;
    private long m_ObjectId;
    private long m_TypeId;
    private long m_Version;

    // public properties
    public int ErrorCode
    {
      set { m_ErrorCode = value; }
      get { return m_ErrorCode; }
    }

    public long ObjectId
    {
      set { m_ObjectId = value; }
      get { return m_ObjectId; }
    }

    public long TypeId
    {
      set { m_TypeId = value; }
      get { return m_TypeId; }
    }

    public long Version
    {
      set { m_Version = value; }
      get { return m_Version; }
    }
  }
}
