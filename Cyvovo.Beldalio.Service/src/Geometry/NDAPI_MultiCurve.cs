/*
 * Multi-geometry whose AddGeometry silently ignores anything that is not an NDAPI_Curve.
 */
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Geometry
{
	public class NDAPI_MultiCurve : NDAPI_MultiGeometry
	{
		public NDAPI_MultiCurve()
            : base(GeometryType.MultiCurve)
		{ }

		public override void AddGeometry( Geometry geom )
		{
			if (geom is NDAPI_Curve)
			base.AddGeometry(geom);
		}
	}
}
