/*
 * A polyline that always reports itself closed.
 */
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Geometry
{
    public class NDAPI_PolylineRing : NDAPI_Polyline
    {
        public NDAPI_PolylineRing()
        {
            m_isClosed = true;
        }

        public override bool IsClosed
        {
            get { return true; }
            // Assignments are ignored, so IsClosed stays true.
            set { }
        }
    }
}
