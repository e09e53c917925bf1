/*
 * Abstract base for curves, adding a closed flag that each subclass defines.
 */
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Geometry
{
	public abstract class NDAPI_Curve : Geometry
	{
		public abstract bool IsClosed { get; set; }

		public NDAPI_Curve( uint type )
			:
			base( type )
		{
		}
	}
}
