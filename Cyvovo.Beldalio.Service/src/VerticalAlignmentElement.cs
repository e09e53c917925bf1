using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service
{

	///-----------------------------------------------------------------------------
	/// <summary>
	/// A Vertical Alignment is composed of one or several  tangent elements and a nreasd of zero or several  curve elements.
	/// The element creates how this is done.
	/// </summary>
	/// <remarks>The VERTICAL_ALIGNMENT_ELEMENT.TYPE, when read, has the follow components
	/// <para> - LINE_VERTICAL are roads with gradient in %, in slope sense it is tan(gradient) </para>
	/// <para> - VERTICAL_ARC This occur only in arc element  and has not and circular equation 2/R gradient, it is a strait line after </para>
	/// <para> - PARABOLA_VERTICAL are arc elements with parabola equation gradient of r = 0 ,1  times  length </para>
	/// </remarks>
	///-----------------------------------------------------------------------------
	public class VerticalAlignmentElement : IStreaming
	{
		/// <summary>
		/// Numbering starts at 1, so a default-constructed element has type value 0, which is not
		/// one of these names.
		/// </summary>
		public enum ElementType : uint
		{
			LINE_VERTICAL = 1,
			ARC_VERTICAL = 2,
			PARABOLA_VERTICAL = 3
		}
		long m_elementsNo;
		ElementType m_type;
		double m_startStation;
		double m_endStation;
		double m_startElevation;
		double m_endElevation;
		double m_startGradient;
		bool m_convex;
		double m_constant;

		/// <summary>
		/// Layout is element number, type as a uint, start and end station, start and end
		/// elevation, start gradient, convex flag, then constant.
		/// </summary>
		public void Encode(BinaryStream stream)
		{
			stream.Write(m_elementsNo);
			stream.Write((uint)m_type);
			stream.Write(m_startStation);
			stream.Write(m_endStation);
			stream.Write(m_startElevation);
			stream.Write(m_endElevation);
			stream.Write(m_startGradient);
			stream.Write(m_convex);
			stream.Write(m_constant);
		}
		public void Decode(BinaryStream stream)
		{
			stream.Read(out m_elementsNo);
			uint tempType;
			stream.Read(out tempType);
			// The cast does not check the value, so a number outside the enum comes through
			// unchanged.
			m_type = (ElementType)tempType;
			stream.Read(out m_startStation);
			stream.Read(out m_endStation);
			stream.Read(out m_startElevation);
			stream.Read(out m_endElevation);
			stream.Read(out m_startGradient);
			// The convex flag sits between the gradient and the constant. If its position moves,
			// every field after it is read wrongly.
			stream.Read(out m_convex);
			stream.Read(out m_constant);
		}

		public long ElementsNo
		{
			get { return m_elementsNo; }
			set { m_elementsNo = value; }
		}

		public ElementType VerticalElementType
		{
			get { return m_type; }
			set { m_type = value; }
		}

		/// <summary>
		/// Start station of element in use unit
		/// </summary>
		public double StartStation
		{
			get { return m_startStation; }
			set { m_startStation = value; }
		}
		/// <summary>
		/// End station of element in use unit
		/// </summary>
		public double EndStation
		{
			get { return m_endStation; }
			set { m_endStation = value; }
		}

		public double StartElevation
		{
			get { return m_startElevation; }
			set { m_startElevation = value; }
		}

		public double EndElevation
		{
			get { return m_endElevation; }
			set { m_endElevation = value; }
		}

		public double StartGradient
		{
			get { return m_startGradient; }
			set { m_startGradient = value; }
		}

		public bool Convex
		{
			get { return m_convex; }
			set { m_convex = value; }
		 
		}

		public double Constant
		{
			get { return m_constant; }
			set { m_constant = value; }
		}
	}

}
