using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service
{
	/// <summary>
	/// Information about the active model: its name and the path it is stored at.
	/// </summary>
	public class ModelInfo : IStreaming
	{
		public string Name { get; set; }
		public string Path { get; set; }

		public void Encode(BinaryStream stream)
		{
			stream.Write(Name);
			stream.Write(Path);
		}

		public void Decode(BinaryStream stream)
		{
			string text;
			stream.Read(out text);
			Name = text;
			stream.Read(out text);
			Path = text;
		}
	}
}
