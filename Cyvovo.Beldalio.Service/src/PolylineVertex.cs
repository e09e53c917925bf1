/*
 * Extends a point with a bulge value. The bulge is streamed after the base point fields, so Encode
 * and Decode must keep that order to stay in step.
 */
using Cyvovo.Beldalio.Service.Streaming;
namespace Cyvovo.Beldalio.Service
{
	public class PolylineVertex : Point
	{
		double m_bulge = 0;

		public PolylineVertex()
		{

		}

		public PolylineVertex(double x, double y, double z, double bulge)
			: base(x, y, z)
		{
			m_bulge = bulge;
		}


		public override void Encode(BinaryStream stream)
		{
			base.Encode(stream);
			stream.Write(m_bulge);
		}


		public override void Decode(BinaryStream stream)
		{
			base.Decode(stream);
			stream.Read(out m_bulge);
		}


		public double Bulge
		{
			get { return m_bulge; }
			set { m_bulge = value; }
		}
	}
}
