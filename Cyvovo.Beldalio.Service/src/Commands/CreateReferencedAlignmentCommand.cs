/*
 * Streams a request built from a task name, lists of horizontal, vertical and vertical PI
 * elements, and several settings. An embedded result returns an error code, a task guid and an
 * object id string. Encode writes the base header, the name, the three counted lists,
 * UseVerticalPI, UpdateMode, TaskDefinitionParent and AlignmentType, then the result. Decode reads
 * exactly this order. Each element type encodes and decodes itself, so the list layout depends on
 * the element codecs.
 */
using System.Collections.Generic;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
  #region CreateReferencedAlignmentCommand

  //This command contains the properties needed to create a new Nova alignment in a workspace or DB
  public class CreateReferencedAlignmentCommand : BeldalioCommandBase
  {
    /// <summary>
    /// Readonly, so the single result created in the constructor stays with the command for its
    /// whole life.
    /// </summary>
    private readonly CreateReferencedAlignmentCommandResult m_result;

    /// <summary>
    /// All three lists start empty and AlignmentType starts at 1. UpdateMode keeps the int default
    /// of 0.
    /// </summary>
    public CreateReferencedAlignmentCommand()
    {
      m_result = new CreateReferencedAlignmentCommandResult();
      Horizontal = new List<HorizontalAlignmentElement>();
      Vertical = new List<VerticalAlignmentElement>();
      VerticalPI = new List<VerticalAlignmentPIElement>();
      UseVerticalPI = false;
      TaskDefinitionParent = "";
      TaskName = "";
      AlignmentType = 1;
    }

    public override ICommandResult Result => m_result;

    public override CommandIds CommandId => CommandIds.CREATE_REFERENCED_ALIGNMENT;

    public override void Decode(BinaryStream stream)
    {
      base.Decode(stream);

      string val;
      stream.Read(out val);
      TaskName = val;

      // Cleared and refilled so Decode replaces any previous content.
      Horizontal.Clear();
      int count;
      stream.Read(out count);
      for (int i = 0; i < count; i++)
      {
        // Each element is a fresh instance that decodes itself from the stream.
        var item = new HorizontalAlignmentElement();
        item.Decode(stream);
        Horizontal.Add(item);
      }

      Vertical.Clear();
      int countV;
      stream.Read(out countV);
      for (int i = 0; i < countV; i++)
      {
        var item = new VerticalAlignmentElement();
        item.Decode(stream);
        Vertical.Add(item);
      }

      VerticalPI.Clear();
      int countVPI;
      stream.Read(out countVPI);
      for (int i = 0; i < countVPI; i++)
      {
        var item = new VerticalAlignmentPIElement();
        item.Decode(stream);
        VerticalPI.Add(item);
      }

      // After the three lists come the flag, UpdateMode, the parent string and AlignmentType,
      // matching Encode.
      bool useVerticalPIVal;
      stream.Read(out useVerticalPIVal);
      UseVerticalPI = useVerticalPIVal;

      int updateModeVal;
      stream.Read(out updateModeVal);
      UpdateMode = updateModeVal;

      string taskDefinitionParentVal;
      stream.Read(out taskDefinitionParentVal);
      TaskDefinitionParent = taskDefinitionParentVal;

      int alignmentTypeVal;
      stream.Read(out alignmentTypeVal);
      AlignmentType = alignmentTypeVal;

      m_result.Decode(stream);
    }

    public override void Encode(BinaryStream stream)
    {
      base.Encode(stream);

      stream.Write(TaskName);

      // Horizontal is written without a null check, so it must be set before encoding.
      stream.Write(Horizontal.Count);
      foreach (HorizontalAlignmentElement item in Horizontal)
      {
        item.Encode(stream);
      }

      // A null list is sent as count 0, which Decode reads back as an empty list rather than null.
      if (Vertical == null)
      {
        stream.Write(0);
      }
      else
      {
        stream.Write(Vertical.Count);
        foreach (VerticalAlignmentElement item in Vertical)
        {
          item.Encode(stream);
        }
      }

      if (VerticalPI == null)
      {
        stream.Write(0);
      }
      else
      {
        stream.Write(VerticalPI.Count);
        foreach (VerticalAlignmentPIElement item in VerticalPI)
        {
          item.Encode(stream);
        }
      }

      stream.Write(UseVerticalPI);
      stream.Write(UpdateMode);
      stream.Write(TaskDefinitionParent.ToString());
      stream.Write(AlignmentType);

      // The result is appended last, after AlignmentType.
      m_result.Encode(stream);
    }

    public override void Invoke(ICommandInvokerStrategy invokerStrategy)
    {
      invokerStrategy.Invoke(this);
    }

    public string TaskName { get; set; }
    public List<HorizontalAlignmentElement> Horizontal { get; set; }
    public List<VerticalAlignmentElement> Vertical { get; set; }
    public List<VerticalAlignmentPIElement> VerticalPI { get; set; }
    public bool UseVerticalPI { get; set; }
    public string TaskDefinitionParent { get; set; }
    public int UpdateMode { get; set; }
    public int AlignmentType { get; set; }
  }

  #endregion
}
