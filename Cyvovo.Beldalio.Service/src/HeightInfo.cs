using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service
{
	/// <summary>
	/// The height of one surface at a point. Layout is the surface's object id, then the height.
	/// </summary>
	public class HeightInfo : IStreaming
	{
		public long ObjectId { get; set; }
		public double Height { get; set; }

		public void Encode(BinaryStream stream)
		{
			stream.Write(ObjectId);
			stream.Write(Height);
		}

		public void Decode(BinaryStream stream)
		{
			long objectId;
			double height;
			stream.Read(out objectId);
			stream.Read(out height);
			ObjectId = objectId;
			Height = height;
		}
	}
}
