using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service
{
	/// <summary>
	/// The quantities of one feature, named by its encoded feature id: the length of its curves,
	/// the area of its surfaces and its count of points. Layout is featureId, length, area, count.
	/// </summary>
	public struct QuantityValue : IStreaming
	{
		public string featureId;
		public double length;
		public double area;
		public int count;

		public void Encode(BinaryStream stream)
		{
			stream.Write(featureId);
			stream.Write(length);
			stream.Write(area);
			stream.Write(count);
		}

		public void Decode(BinaryStream stream)
		{
			stream.Read(out featureId);
			stream.Read(out length);
			stream.Read(out area);
			stream.Read(out count);
		}
	}
}
