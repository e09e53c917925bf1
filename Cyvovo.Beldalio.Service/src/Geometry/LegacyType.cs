/*
 * Gives two legacy kinds fixed unsigned codes; SOLID_T is 0, unlike SpatialType's 0x0C.
 */
namespace Cyvovo.Beldalio.Service.Geometry
{
  public enum LegacyType : uint
  {
    SOLID_T           = 0x00000000,
    LAYER_T           = 0x00000001,
  }
}
