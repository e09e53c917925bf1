using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service
{
	/// <summary>
	/// A polyline as the annotation, curve and boundary commands carry it. No caller sets or reads
	/// its content, so its stream form is empty.
	/// </summary>
	public class Polyline : IStreaming
	{
		public void Encode(BinaryStream stream)
		{
		}

		public void Decode(BinaryStream stream)
		{
		}
	}
}
