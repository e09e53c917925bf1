using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service
{
	/// <summary>
	/// The location filter of a query: a bounding box in plan. Layout is MinX, MinY, MaxX, MaxY as
	/// doubles.
	/// </summary>
	public class LocationQuery : IStreaming
	{
		public double MinX { get; set; }
		public double MinY { get; set; }
		public double MaxX { get; set; }
		public double MaxY { get; set; }

		public void Encode(BinaryStream stream)
		{
			stream.Write(MinX);
			stream.Write(MinY);
			stream.Write(MaxX);
			stream.Write(MaxY);
		}

		public void Decode(BinaryStream stream)
		{
			double value;
			stream.Read(out value);
			MinX = value;
			stream.Read(out value);
			MinY = value;
			stream.Read(out value);
			MaxX = value;
			stream.Read(out value);
			MaxY = value;
		}
	}
}
