/*
 * Carries the settings of an annotation feature request and its reply across a BinaryStream.
 * AnnotationFeatureCommand writes the base header, then its own fields, then its embedded
 * AnnotationFeatureCommandResult, so one stream holds both request and reply. Decode must read in
 * exactly the order Encode writes. Each variable-length list is prefixed by an Int32 count and is
 * cleared before refilling, so a reused instance does not build up entries. The result class
 * repeats most of the command's annotation fields and adds an error code, object id, type id and
 * version.
 */
using System;
using System.Collections.Generic;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
  #region AnnotationFeatureCommand

  public class AnnotationFeatureCommand : BeldalioCommandBase
  {
    /// <summary>
    /// Created once in the constructor and exposed through Result. Encode and Decode stream it
    /// after the command fields, so the reply travels in the same stream as the request.
    /// </summary>
    private AnnotationFeatureCommandResult m_result;

    /// <summary>
    /// Every list and geometry member gets an instance here, so Encode and the in-place Decode
    /// calls have something to work on unless a setter later replaces it. Sizes and scale default
    /// to 1, and text defaults to left alignment on the base line.
    /// </summary>
    public AnnotationFeatureCommand()
    {
      TextList = new List<string>();
      Font = "";
      Height = 1;
      Width = 1;
      Blocking = 1;
      ReferenceScale = 1;
      AnnotationOn = true;
      SymbolMode = true;
      Attributes = new List<KeyValuePair<string, string>>();
      RepresentationPoint = new Point();
      InsertionPoints = new List<Point>();
      ShiftSet = new List<double>();
      Polyline = new Polyline();
      Leader = new Polyline();
      TextRefX = HorizontalAlignment.HALIGN_LEFT_T;
      TextRefY = VerticalAlignment.VALIGN_BASE_T;

      m_result = new AnnotationFeatureCommandResult();
    }

    public override void Invoke(ICommandInvokerStrategy invokerStrategy)
    {
      // The strategy picks its Invoke overload for this concrete command type.
      invokerStrategy.Invoke(this);
    }

    public override ICommandResult Result => m_result;

    public override CommandIds CommandId => CommandIds.ANNOTATION_FEATURE;

    /// <summary>
    /// The write order is: base header, scalar fields, the four counted lists, the representation
    /// point, the two polylines, then the result. Any change here must be matched in Decode on the
    /// reading side.
    /// </summary>
    public override void Encode(BinaryStream stream)
    {
      base.Encode(stream);

      stream.Write(Mode);
      // Guids travel in string form and are parsed back with new Guid in Decode, which throws
      // FormatException on a malformed string.
      stream.Write(TaskGUID.ToString());
      stream.Write(DBGUID.ToString());
      stream.Write(ObjectId);
      stream.Write(Font);
      stream.Write(Height);
      stream.Write(Width);
      stream.Write(Blocking);
      stream.Write(ReferenceScale);
      // Booleans are sent as Int16 1 or 0 rather than as bool. Decode treats only 1 as true, so
      // any other value reads back as false.
      stream.Write(AnnotationOn ? (Int16)1 : (Int16)0);
      stream.Write(SymbolMode ? (Int16)1 : (Int16)0);
      // The alignment enums are narrowed to Int16, and Decode casts the short straight back
      // without a range check.
      stream.Write((Int16)TextRefX);
      stream.Write((Int16)TextRefY);
      stream.Write(UpdateMode);

      // Each list is written as its count followed by its items. For example, TextList {"A","B"}
      // writes 2, then "A", then "B".
      stream.Write(TextList.Count);
      foreach (string text in TextList)
        stream.Write(text);

      stream.Write(InsertionPoints.Count);
      foreach (Point point in InsertionPoints)
        point.Encode(stream);

      stream.Write(Attributes.Count);
      foreach (KeyValuePair<string, string> attribute in Attributes)
      {
        stream.Write(attribute.Key);
        stream.Write(attribute.Value);
      }

      stream.Write(ShiftSet.Count);
      foreach (double shift in ShiftSet)
        stream.Write(shift);

      RepresentationPoint.Encode(stream);

      Polyline.Encode(stream);
      Leader.Encode(stream);

      // The result is the last part of the command stream.
      m_result.Encode(stream);
    }

    public override void Decode(BinaryStream stream)
    {
      base.Decode(stream);

      String strVal;
      double doubleVal;
      Int16 shortVal;
      int intVal;
      // Reads follow Encode's order exactly. Blocking and ReferenceScale are Int32, while Height
      // and Width are doubles.
      stream.Read(out intVal);
      Mode = intVal;
      stream.Read(out strVal);
      TaskGUID = new Guid(strVal);
      stream.Read(out strVal);
      DBGUID = new Guid(strVal);
      long longVal;
      stream.Read(out longVal);
      ObjectId = longVal;
      string text;
      stream.Read(out text);
      Font = text;
      stream.Read(out doubleVal);
      Height = doubleVal;
      stream.Read(out doubleVal);
      Width = doubleVal;
      stream.Read(out intVal);
      Blocking = intVal;
      stream.Read(out intVal);
      ReferenceScale = intVal;
      stream.Read(out shortVal);
      AnnotationOn = shortVal == 1;
      stream.Read(out shortVal);
      SymbolMode = shortVal == 1;
      stream.Read(out shortVal);
      TextRefX = (HorizontalAlignment)shortVal;
      stream.Read(out shortVal);
      TextRefY = (VerticalAlignment)shortVal;
      stream.Read(out intVal);
      UpdateMode = intVal;

      // Clearing first makes Decode replace the list rather than append to it when an instance is
      // reused.
      TextList.Clear();
      stream.Read(out intVal);
      for (int i = 0; i < intVal; i++)
      {
        stream.Read(out text);
        TextList.Add(text);
      }

      InsertionPoints.Clear();
      stream.Read(out intVal);
      for (int i = 0; i < intVal; i++)
      {
        // Each point is a fresh instance decoded in place, so stored points are not shared between
        // entries.
        Point point = new Point();
        point.Decode(stream);
        InsertionPoints.Add(point);
      }

      Attributes.Clear();
      stream.Read(out intVal);
      for (int i = 0; i < intVal; i++)
      {
        stream.Read(out strVal);
        stream.Read(out text);
        Attributes.Add(new KeyValuePair<string, string>(strVal, text));
      }

      ShiftSet.Clear();
      stream.Read(out intVal);
      for (int i = 0; i < intVal; i++)
      {
        stream.Read(out doubleVal);
        ShiftSet.Add(doubleVal);
      }

      // These members are decoded in place into the instances the constructor created, so they
      // must not have been set to null.
      RepresentationPoint.Decode(stream);

      Polyline.Decode(stream);
      Leader.Decode(stream);

      m_result.Decode(stream);
    }

    public int Mode { get; set; }
    public Guid TaskGUID { get; set; }
    public Guid DBGUID { get; set; }
    public long ObjectId { get; set; }
    public List<String> TextList { get; set; }
    public String Font { get; set; }
    public double Height { get; set; }
    public double Width { get; set; }
    public int Blocking { get; set; }
    public int ReferenceScale { get; set; }
    public Boolean AnnotationOn { get; set; }
    public Boolean SymbolMode { get; set; }
    public List<KeyValuePair<string, string>> Attributes { get; set; }
    public Point RepresentationPoint { get; set; }
    public List<Point> InsertionPoints { get; set; }
    public List<double> ShiftSet { get; set; }
    public Polyline Polyline { get; set; }
    public Polyline Leader { get; set; }
    public HorizontalAlignment TextRefX { get; set; }
    public VerticalAlignment TextRefY { get; set; }
    public int UpdateMode { get; set; }
  }

  #endregion

  #region AnnotationFeatureCommandResult

  /// <summary>
  /// Reply for the annotation command. ErrorCode starts at -100 until Decode or a handler sets it,
  /// and the remaining fields take the same defaults as the command.
  /// </summary>
  public class AnnotationFeatureCommandResult : ICommandResult
  {
    public AnnotationFeatureCommandResult()
    {
      TextList = new List<string>();
      m_ErrorCode = -100;
      Font = "";
      Height = 1;
      Width = 1;
      Blocking = 1;
      ReferenceScale = 1;
      AnnotationOn = true;
      SymbolMode = true;
      Attributes = new List<KeyValuePair<string, string>>();
      RepresentationPoint = new Point();
      InsertionPoints = new List<Point>();
      ShiftSet = new List<double>();
      Polyline = new Polyline();
      Leader = new Polyline();
      TextRefX = HorizontalAlignment.HALIGN_LEFT_T;
      TextRefY = VerticalAlignment.VALIGN_BASE_T;
    }

    /// <summary>
    /// Writes the error code, object id, type id and version first. It then writes the command's
    /// annotation fields and list layout, minus Mode, both guids, the command ObjectId and
    /// UpdateMode. Decode mirrors this order.
    /// </summary>
    public void Encode(BinaryStream stream)
    {
      stream.Write(m_ErrorCode);
      stream.Write(m_ObjectId);
      stream.Write(m_TypeId);
      stream.Write(m_Version);
      stream.Write(Font);
      stream.Write(Height);
      stream.Write(Width);
      stream.Write(Blocking);
      stream.Write(ReferenceScale);
      // Booleans use the same Int16 1/0 encoding as the command.
      stream.Write(AnnotationOn ? (Int16)1 : (Int16)0);
      stream.Write(SymbolMode ? (Int16)1 : (Int16)0);
      stream.Write((Int16)TextRefX);
      stream.Write((Int16)TextRefY);

      stream.Write(TextList.Count);
      foreach (string text in TextList)
        stream.Write(text);

      stream.Write(InsertionPoints.Count);
      foreach (Point point in InsertionPoints)
        point.Encode(stream);

      stream.Write(Attributes.Count);
      foreach (KeyValuePair<string, string> attribute in Attributes)
      {
        stream.Write(attribute.Key);
        stream.Write(attribute.Value);
      }

      stream.Write(ShiftSet.Count);
      foreach (double shift in ShiftSet)
        stream.Write(shift);

      RepresentationPoint.Encode(stream);

      Polyline.Encode(stream);
      Leader.Encode(stream);
    }

    /// <summary>
    /// Reads ErrorCode as Int32 and the three ids as Int64 before the annotation fields.
    /// </summary>
    public void Decode(BinaryStream stream)
    {
      int intVal;
      stream.Read(out intVal);
      ErrorCode = intVal;
      long longVal;
      stream.Read(out longVal);
      ObjectId = longVal;
      stream.Read(out longVal);
      TypeId = longVal;
      stream.Read(out longVal);
      Version = longVal;

      Int16 shortVal;
      double doubleVal;
      string str;
      string text;
      stream.Read(out str);
      Font = str;
      stream.Read(out doubleVal);
      Height = doubleVal;
      stream.Read(out doubleVal);
      Width = doubleVal;
      stream.Read(out intVal);
      Blocking = intVal;
      stream.Read(out intVal);
      ReferenceScale = intVal;
      stream.Read(out shortVal);
      AnnotationOn = shortVal == 1;
      stream.Read(out shortVal);
      SymbolMode = shortVal == 1;
      stream.Read(out shortVal);
      TextRefX = (HorizontalAlignment)shortVal;
      stream.Read(out shortVal);
      TextRefY = (VerticalAlignment)shortVal;

      // Cleared before filling so a reused result does not keep earlier entries.
      TextList.Clear();
      stream.Read(out intVal);
      for (int i = 0; i < intVal; i++)
      {
        stream.Read(out str);
        TextList.Add(str);
      }

      InsertionPoints.Clear();
      stream.Read(out intVal);
      for (int i = 0; i < intVal; i++)
      {
        Point point = new Point();
        point.Decode(stream);
        InsertionPoints.Add(point);
      }

      Attributes.Clear();
      stream.Read(out intVal);
      for (int i = 0; i < intVal; i++)
      {
        stream.Read(out str);
        stream.Read(out text);
        Attributes.Add(new KeyValuePair<string, string>(str, text));
      }

      ShiftSet.Clear();
      stream.Read(out intVal);
      for (int i = 0; i < intVal; i++)
      {
        stream.Read(out doubleVal);
        ShiftSet.Add(doubleVal);
      }

      // Decoded in place, which relies on the instances created in the constructor.
      RepresentationPoint.Decode(stream);

      Polyline.Decode(stream);
      Leader.Decode(stream);
    }

    /// <summary>
    /// Encode reads this backing field directly; the property only wraps it.
    /// </summary>
    private int m_ErrorCode;
    public int ErrorCode
    {
      set { m_ErrorCode = value; }
      get { return m_ErrorCode; }
    }

    private long m_ObjectId;
    public long ObjectId
    {
      set { m_ObjectId = value; }
      get { return m_ObjectId; }
    }

    private long m_TypeId;
    public long TypeId
    {
      set { m_TypeId = value; }
      get { return m_TypeId; }
    }

    private long m_Version;
    public long Version
    {
      set { m_Version = value; }
      get { return m_Version; }
    }

    public List<String> TextList { get; set; }
    public String Font { get; set; }
    public double Height { get; set; }
    public double Width { get; set; }
    public int Blocking { get; set; }
    public int ReferenceScale { get; set; }
    public Boolean AnnotationOn { get; set; }
    public Boolean SymbolMode { get; set; }
    public List<KeyValuePair<string, string>> Attributes { get; set; }
    public Point RepresentationPoint { get; set; }
    public List<Point> InsertionPoints { get; set; }
    public List<double> ShiftSet { get; set; }
    public Polyline Polyline { get; set; }
    public Polyline Leader { get; set; }
    public HorizontalAlignment TextRefX { get; set; }
    public VerticalAlignment TextRefY { get; set; }
  }

  #endregion
}
