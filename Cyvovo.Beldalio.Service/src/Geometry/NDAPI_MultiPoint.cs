/*
 * Multi-geometry whose AddGeometry silently ignores anything that is not an NDAPI_Point.
 */
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Geometry
{
	public class NDAPI_MultiPoint : NDAPI_MultiGeometry
	{
		public NDAPI_MultiPoint()
            : base(GeometryType.MultiPoint)
		{ }

		public override void AddGeometry( Geometry geom )
		{
			if (geom is NDAPI_Point)
			base.AddGeometry(geom);
		}
	}
}
