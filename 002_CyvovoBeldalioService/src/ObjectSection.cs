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
			stream.Write(m_spatialSections.Count);
			foreach (SpatialSection section in m_spatialSections)
				section.Encode(stream);
		}

		public void Decode(BinaryStream stream)
		{
			stream.Read(out m_objectId);
			int count;
			stream.Read(out count);
			m_spatialSections = new List<SpatialSection>(count);
			for (int i = 0; i < count; ++i)
			{
				SpatialSection section = new SpatialSection();
				section.Decode(stream);
				m_spatialSections.Add(section);
			}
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
