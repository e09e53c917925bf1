/*
 * Groups a unit system, foot type and distance type; it has no streaming.
 */
using Cyvovo.Beldalio.Service.Launch;

namespace Cyvovo.Beldalio.Service
{
	public class UnitSystemQuadri
	{
		public UnitSystem UnitSystem { get; set; }
		public FootType FootType { get; set; }
		public DistanceType DistanceType { get; set; }
	}
}
