/*
 * Codes spatial kinds as unsigned values running from 0 to 0x14 without gaps; in each 2D/3D pair
 * the 3D code is the 2D code plus one.
 */
namespace Cyvovo.Beldalio.Service.Geometry
{
  public enum SpatialType : uint
  {
    POINT2D_T         = 0x00000000,
    POINT3D_T         = 0x00000001,
    CURVE2D_T         = 0x00000002,
    CURVE3D_T         = 0x00000003,
    SURFACE2D_T       = 0x00000004,
    SURFACE3D_T       = 0x00000005,

    MULTIPOINT2D_T    = 0x00000006,
    MULTIPOINT3D_T    = 0x00000007,

    DESIGNPOINT2D_T   = 0x00000008,
    DESIGNPOINT3D_T   = 0x00000009,
    DESIGNCURVE2D_T   = 0x0000000A,
    DESIGNCURVE3D_T   = 0x0000000B,

    /// <summary>
    /// SOLID_T has no 2D/3D pair, so the pairs after it start on odd codes, e.g. MULTISURFACE2D_T
    /// at 0x0D.
    /// </summary>
    SOLID_T           = 0x0000000C,

    MULTISURFACE2D_T  = 0x0000000D,
    MULTISURFACE3D_T  = 0x0000000E,

    MULTICURVE2D_T    = 0x0000000F,
    MULTICURVE3D_T    = 0x00000010,

    ANNOTATION_T      = 0x00000011,
    ISOLINE_T         = 0x00000012,
    
    TOPOASSOCIATION_LIST_T = 0x00000013,
    TOPOASSOCIATION_T      = 0x00000014,
  }
}
