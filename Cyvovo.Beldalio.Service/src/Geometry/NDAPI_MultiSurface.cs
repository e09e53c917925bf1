/*
 * Multi-geometry whose AddGeometry silently ignores anything that is not an NDAPI_Surface, so only
 * surfaces are kept.
 */
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Geometry
{
	public class NDAPI_MultiSurface : NDAPI_MultiGeometry
	{
		public NDAPI_MultiSurface()
            : base(GeometryType.MultiSurface)
		{ }

		public override void AddGeometry( Geometry geom )
		{
			if (geom is NDAPI_Surface)
			base.AddGeometry(geom);
		}
	}
}
