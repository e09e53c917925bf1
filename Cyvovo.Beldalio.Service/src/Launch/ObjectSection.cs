using System.Collections.Generic;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Launch
{
	/// <summary>
	/// The section of one object at a station: its object id, then its spatial sections as a
	/// count followed by each section.
	/// </summary>
	public class ObjectSection : IStreaming
	{
		long m_objectId;
		List<SpatialSection> m_spatialSections = new List<SpatialSection>();

		public void Encode(BinaryStream stream)
		{
			stream.Write(m_objectId);
			stream.WriteList(m_spatialSections);
		}

		public void Decode(BinaryStream stream)
		{
			stream.Read(out m_objectId);
			m_spatialSections = stream.ReadList<SpatialSection>();
		}

		public long ObjectId
		{
			get { return m_objectId; }
			set { m_objectId = value; }
		}

		public List<SpatialSection> SpatialSections
		{
			get { return m_spatialSections; }
		}
	}
}
