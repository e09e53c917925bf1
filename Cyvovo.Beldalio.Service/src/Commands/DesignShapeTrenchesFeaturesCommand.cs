/*
 * Sends a mode and a list of task guids, plus an embedded result. Encode writes the base header,
 * Mode, the guid count and each guid as a string, then the result. Decode reads them back in the
 * same order.
 */
using System;
using System.Collections.Generic;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
  #region DesignShapeTrenchesFeaturesCommand

  public class DesignShapeTrenchesFeaturesCommand : BeldalioCommandBase
  {
    private DesignShapeTrenchesFeaturesCommandResult m_result;

    public DesignShapeTrenchesFeaturesCommand()
    {
      m_result = new DesignShapeTrenchesFeaturesCommandResult();
    }

    public override void Invoke(ICommandInvokerStrategy invokerStrategy)
    {
      invokerStrategy.Invoke(this);
    }

    public override ICommandResult Result => m_result;

    public override CommandIds CommandId => CommandIds.TIN_SURFACE_FEATURES_DESIGN_SHAPES_TRENCHES;

    public override void Encode(BinaryStream stream)
    {
      base.Encode(stream);

      stream.Write(Mode);
      stream.Write(TaskGUIDs.Count);
      foreach (Guid guid in TaskGUIDs)
        stream.Write(guid.ToString());

      m_result.Encode(stream);
    }

    public override void Decode(BinaryStream stream)
    {
      // Cleared before base.Decode, so the old guids are gone before any field is read.
      TaskGUIDs.Clear();

      base.Decode(stream);

      string tempGuidStr;

      int mode;
      stream.Read(out mode);
      Mode = mode;

      int count;
      stream.Read(out count);
      for (int i = 0; i < count; ++i)
      {
        stream.Read(out tempGuidStr);
        // Blank strings are skipped, so the decoded list can hold fewer guids than the count read.
        // The count still decides how many strings are consumed, so the stream stays aligned.
        if (!String.IsNullOrWhiteSpace(tempGuidStr))
          TaskGUIDs.Add(new Guid(tempGuidStr));
      }

      m_result.Decode(stream);
    }

    public int Mode { get; set; }

    private List<Guid> m_taskGUIDs = null;
    public List<Guid> TaskGUIDs
    {
      get
      {
        // Created lazily so the getter never returns null.
        if (m_taskGUIDs == null)
          m_taskGUIDs = new List<Guid>();

        return m_taskGUIDs;
      }

      set
      {
        // Stores a copy, so later changes to the caller's list do not reach the command. A null
        // value makes the List constructor throw ArgumentNullException.
        m_taskGUIDs = new List<Guid>(value);
      }
    }
  }

  #endregion
}
