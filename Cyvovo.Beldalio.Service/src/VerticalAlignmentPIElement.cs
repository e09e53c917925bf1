using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service
{
	/// <summary>
	/// A vertical PI record. Layout is element number, station, height, then radius.
	/// </summary>
	public class VerticalAlignmentPIElement : IStreaming
	{
		long m_elementsNo = 0;
		double m_station = 0;
		double m_height = 0;
		double m_radius = 0;


		public VerticalAlignmentPIElement()
		{

		}

		/// <summary>
		/// The values are stored exactly as given, with no checks on sign or range.
		/// </summary>
		public VerticalAlignmentPIElement(long elementsNo, double station, double height, double radius)
		{
			m_elementsNo = elementsNo;
			m_station = station;
			m_height = height;
			m_radius = radius;
		}



		/// <summary>
		/// The field order here must match Decode exactly, because the stream carries no field
		/// tags.
		/// </summary>
		public void Encode(BinaryStream stream)
		{
			stream.Write(m_elementsNo);
			stream.Write(m_station);
			stream.Write(m_height);
			stream.Write(m_radius);
		}


		public void Decode(BinaryStream stream)
		{
			stream.Read(out m_elementsNo);
			stream.Read(out m_station);
			stream.Read(out m_height);
			stream.Read(out m_radius);
		}



		public long ElementsNo
		{
			get { return m_elementsNo; }
			set { m_elementsNo = value; }
		}

		/// <summary>
		/// Station at Horizontal curve PI
		/// </summary>
		public double Station
		{
			get { return m_station; }
			set { m_station = value; }
		}


		/// <summary>
		/// Height difference between Vertical PI and corresponding point on the gradient 
		/// If gradient is 15% this height will be 15% of the horizontal distance between PIs. This height is defined negative in sag curve.
		/// </summary>
		public double Height
		{
			get { return m_height; }
			set { m_height = value; }
		}

		/// <summary>
		/// Curve radius at Vertical PI
		/// </summary>
		public double Radius
		{
			get { return m_radius; }
			set { m_radius = value; }
		}


	}
}
