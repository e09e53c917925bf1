/*
 * Streams a geometry type tag and a list of section points. The tag goes first as a 32-bit
 * unsigned value, then the point count, then each point in list order. Decode replaces the point
 * list rather than appending to it.
 */
using System;
using System.Collections.Generic;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service
{

	public class SpatialSection : IStreaming
	{
		public enum SpatialSectionType : uint
		{
			Unknown = 0,
			Point = 1,
			LineString = 2,
			Polygon = 3
		}

		SpatialSectionType m_spatialSectionType = SpatialSectionType.Unknown;
		List<SectionPoint> m_points = new List<SectionPoint>();



		public void Encode(BinaryStream stream)
		{
			stream.Write((UInt32)m_spatialSectionType);
			stream.Write(m_points.Count);
			foreach (var item in m_points)
			{
				item.Encode(stream);
			}
		}


		public void Decode(BinaryStream stream)
		{
			uint spatialSectionType;
			stream.Read(out spatialSectionType);
			// The cast accepts any number read, so a value outside the four named members is kept
			// as an unnamed enum value.
			m_spatialSectionType = (SpatialSectionType)spatialSectionType;

			int countItems;
			stream.Read(out countItems);

			m_points = new List<SectionPoint>();

			for (int i = 0; i < countItems; i++)
			{
				var item = new SectionPoint();
				m_points.Add(item);
				item.Decode(stream);
			}
		}

		public SpatialSectionType SectionType
		{
			get { return m_spatialSectionType; }
			set { m_spatialSectionType = value; }
		}


		public List<SectionPoint> Points
		{
			get { return m_points; }
			set { m_points = value; }
		}
	}
}
