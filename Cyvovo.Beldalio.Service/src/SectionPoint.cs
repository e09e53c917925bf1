/*
 * Holds a height, a distance and a profile number as doubles, all starting at zero. Encode writes
 * the three values in that fixed order, and Decode must read them in the same sequence or every
 * later value in the stream is misread.
 */
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service
{
	public class SectionPoint : IStreaming
	{
		double m_height = 0.0f;
		double m_distance = 0.0f;
		double m_profileNumber = 0.0f;

		public void Encode(BinaryStream stream)
		{
			stream.Write(m_height);
			stream.Write(m_distance);
			stream.Write(m_profileNumber);
		}


		public void Decode(BinaryStream stream)
		{
			stream.Read(out m_height);
			stream.Read(out m_distance);
			stream.Read(out m_profileNumber);
		}



		public double Height
		{
			get { return m_height; }
			set { m_height = value; }
		}


		public double Distance
		{
			get { return m_distance; }
			set { m_distance = value; }
		}

		public double ProfileNumber
		{
			get { return m_profileNumber; }
			set { m_profileNumber = value; }
		}
	}
}
