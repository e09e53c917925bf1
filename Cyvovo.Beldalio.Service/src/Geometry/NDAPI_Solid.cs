/*
 * Abstract base for solids; it only passes the type code on to Geometry.
 */
namespace Cyvovo.Beldalio.Service.Geometry
{
    public abstract class NDAPI_Solid : Geometry
    {
        public NDAPI_Solid(uint type) : base(type) { }
    }
}
