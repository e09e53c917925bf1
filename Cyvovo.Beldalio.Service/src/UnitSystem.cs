namespace Cyvovo.Beldalio.Service
{
	/// <summary>
	/// The unit system of the active model. Unknown until a reply is decoded.
	/// </summary>
	public enum UnitSystem : uint
	{
		Unknown = 0,
		Metric = 1,
		Imperial = 2
	}

	/// <summary>
	/// The foot a model in feet uses.
	/// </summary>
	public enum FootType : uint
	{
		Unknown = 0,
		InternationalFoot = 1,
		SurveyFoot = 2
	}

	/// <summary>
	/// The units lengths and heights are converted between.
	/// </summary>
	public enum DistanceType : uint
	{
		UnknownDistanceUnit = 0,
		Meter = 1,
		Millimeter = 2,
		InternationalFoot = 3,
		SurveyFoot = 4
	}
}
