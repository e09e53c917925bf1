using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service
{
	/// <summary>
	/// The identity of a feature. Layout is Id and TypeId as ints, then VersionId as a short.
	/// </summary>
	public class FeatureId : IStreaming
	{
		public int Id { get; set; }
		public int TypeId { get; set; }
		public short VersionId { get; set; }

		public void Encode(BinaryStream stream)
		{
			stream.Write(Id);
			stream.Write(TypeId);
			stream.Write(VersionId);
		}

		public void Decode(BinaryStream stream)
		{
			int id, typeId;
			short versionId;
			stream.Read(out id);
			stream.Read(out typeId);
			stream.Read(out versionId);
			Id = id;
			TypeId = typeId;
			VersionId = versionId;
		}
	}
}
