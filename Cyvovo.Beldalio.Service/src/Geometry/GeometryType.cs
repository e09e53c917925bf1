/*
 * Numbers geometry kinds as unsigned 32-bit codes in two runs told apart by the upper 16 bits:
 * zero there from Unknown to BoundedSolid, 0x0001 from MultiGeometry on.
 */
namespace Cyvovo.Beldalio.Service.Geometry
{
  public enum GeometryType : uint
  {
    Unknown           = 0x00000000,
    Point             = 0x00000001,
    Polyline          = 0x00000002,
    Arc3P             = 0x00000003,
    Circle            = 0x00000004,
    LineString        = 0x00000005,
    CompositeCurve    = 0x00000006,
    BoundedSurface    = 0x00000007,
    TinSurface        = 0x00000008,
    GridSurface       = 0x00000009,
    Annotation        = 0x0000000A,
    DesignPoint       = 0x0000000B,
    DesignCurve       = 0x0000000C,
    ExtrusionSolid    = 0x0000000D,
    BoundedSolid      = 0x0000000E,

    /// <summary>
    /// Every value from here carries upper word 0x0001, so low words may repeat the first run's
    /// without a clash: Polyline is 0x00000002 and MultiCurve is 0x00010002.
    /// </summary>
    MultiGeometry     = 0x00010000,
    MultiPoint        = 0x00010001,
    MultiCurve        = 0x00010002,
    MultiSurface      = 0x00010003,
    ParametricExtrusionSolid = 0x00010004,
    ParametricSweepSolid = 0x00010005,
    AlignmentDesignCurve = 0x00010006,
    ExtendedDesignCurve  = 0x00010007,
    NurbsCurve = 0x00010008,
    NurbsSurface = 0x00010009,
    Conic = 0x0001000A,
  }
}
