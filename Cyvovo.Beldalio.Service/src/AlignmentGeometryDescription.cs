using System.Collections.Generic;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service
{
	/// <summary>
	/// Describes an alignment by its horizontal elements, for stationing without an alignment
	/// task. An empty description leaves the alignment to be named by its task.
	/// </summary>
	public class AlignmentGeometryDescription : IStreaming
	{
		public List<HorizontalAlignmentElement> HorizontalElements { get; set; } = new List<HorizontalAlignmentElement>();

		public void Encode(BinaryStream stream)
		{
			stream.WriteList(HorizontalElements);
		}

		public void Decode(BinaryStream stream)
		{
			HorizontalElements = stream.ReadList<HorizontalAlignmentElement>();
		}
	}
}
