using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service
{
	/// <summary>
	/// One straight element of a horizontal alignment, from its start to its end point. Layout is
	/// from and to station, then the start and end coordinates, all as doubles.
	/// </summary>
	public class HorizontalAlignmentElement : IStreaming
	{
		double m_fromStation;
		double m_toStation;
		double m_startX;
		double m_startY;
		double m_endX;
		double m_endY;

		public void Encode(BinaryStream stream)
		{
			stream.Write(m_fromStation);
			stream.Write(m_toStation);
			stream.Write(m_startX);
			stream.Write(m_startY);
			stream.Write(m_endX);
			stream.Write(m_endY);
		}

		public void Decode(BinaryStream stream)
		{
			stream.Read(out m_fromStation);
			stream.Read(out m_toStation);
			stream.Read(out m_startX);
			stream.Read(out m_startY);
			stream.Read(out m_endX);
			stream.Read(out m_endY);
		}

		public double FromStation
		{
			get { return m_fromStation; }
			set { m_fromStation = value; }
		}

		public double ToStation
		{
			get { return m_toStation; }
			set { m_toStation = value; }
		}

		public double StartX
		{
			get { return m_startX; }
			set { m_startX = value; }
		}

		public double StartY
		{
			get { return m_startY; }
			set { m_startY = value; }
		}

		public double EndX
		{
			get { return m_endX; }
			set { m_endX = value; }
		}

		public double EndY
		{
			get { return m_endY; }
			set { m_endY = value; }
		}
	}
}
