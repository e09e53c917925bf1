/*
 * Streams a station value followed by two collections of object sections: one keyed by object id,
 * and one mapping a long key to a list of sections. Encode writes the station, then the keyed map,
 * then the grouped map. Decode reads them back in that exact order and swaps in newly built
 * dictionaries, so references to the previous dictionaries no longer track this instance.
 */
using System.Collections.Generic;
using Cyvovo.Beldalio.Service.Launch;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service
{
	public class Section : IStreaming
	{
		double m_station;
		Dictionary<long, ObjectSection> m_objectSections = new Dictionary<long, ObjectSection>();
		Dictionary<long, List<ObjectSection>> m_composedObjectSections = new Dictionary<long, List<ObjectSection>>();

		public void Encode(BinaryStream stream)
		{
			stream.Write(Station);

			EncodeObjectSections(stream, m_objectSections);
			EncodeComposedObjectSections(stream, m_composedObjectSections);
		}


		private static void EncodeObjectSections(BinaryStream stream, Dictionary<long, ObjectSection> objectSections)
		{
			// ObjectSections ...
			stream.Write(objectSections.Count);

			// Only the values are written, so the map keys are not in the stream; decoding
			// rebuilds each key from the section's ObjectId.
			foreach (KeyValuePair<long, ObjectSection> kvp in objectSections)
			{
				kvp.Value.Encode(stream);
			}
		}

		private static void EncodeComposedObjectSections(BinaryStream stream, Dictionary<long, List<ObjectSection>> objectSections)
		{
			// ObjectSections ...
			stream.Write(objectSections.Count);

			foreach (KeyValuePair<long, List<ObjectSection>> kvp in objectSections)
			{
				// Each group is laid out as key, section count, then that many sections. For
				// example, a key with two sections writes the key, then 2, then both sections.
				stream.Write(kvp.Key);
				stream.Write(kvp.Value.Count);
				foreach (var os in kvp.Value)
					os.Encode(stream);
			}
		}

		public void Decode(BinaryStream stream)
		{
			stream.Read(out m_station);

			m_objectSections = DecodeObjectSections(stream);
			m_composedObjectSections = DecodeComposedObjectSections(stream);
		}

		private static Dictionary<long, ObjectSection> DecodeObjectSections(BinaryStream stream)
		{
			int count;

			stream.Read(out count);

			Dictionary<long, ObjectSection> objectSections = new Dictionary<long, ObjectSection>();
			for (int i = 0; i < count; ++i)
			{
				ObjectSection objectSection = new ObjectSection();

				objectSection.Decode(stream);

				// If two decoded sections share an ObjectId, the later one overwrites the earlier,
				// so the dictionary can end up with fewer entries than count.
				objectSections[objectSection.ObjectId] = objectSection;
			}

			return objectSections;
		}

		private static Dictionary<long, List<ObjectSection>> DecodeComposedObjectSections(BinaryStream stream)
		{
			int count;

			stream.Read(out count);

			Dictionary<long, List<ObjectSection>> objectSections = new Dictionary<long, List<ObjectSection>>(count);
			for (int i = 0; i < count; ++i)
			{
				long key;
				stream.Read(out key);

				int innerCount = 0;
				stream.Read(out innerCount);

				// A key repeated in the stream replaces the list built for it earlier.
				objectSections[key] = new List<ObjectSection>(innerCount);
				for (int j = 0; j < innerCount; ++j)
				{
					ObjectSection objectSection = new ObjectSection();
					objectSection.Decode(stream);
					objectSections[key].Add(objectSection);
				}

			}

			return objectSections;
		}

		public double Station
		{
			get { return m_station; }
			set { m_station = value; }
		}

		public Dictionary<long, ObjectSection> ObjectSections
		{
			get { return m_objectSections; }
			set { m_objectSections = value; }
		}

		public Dictionary<long, List<ObjectSection>> ComposedObjectSections
		{
			get { return m_composedObjectSections; }
			set { m_composedObjectSections = value; }
		}
	}
}
