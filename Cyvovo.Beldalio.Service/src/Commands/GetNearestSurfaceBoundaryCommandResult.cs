/*
 * Holds an int error code and a SurfaceBoundary, writes them to a BinaryStream in that order and
 * reads them back in the same order.
 */
namespace Cyvovo.Beldalio.Service.Commands
{
    using Cyvovo.Beldalio.Service.Streaming;

    public class GetNearestSurfaceBoundaryCommandResult : IStreaming, ICommandResult
    {
        public GetNearestSurfaceBoundaryCommandResult()
        {
        }

        public void Encode(BinaryStream stream)
        {
            stream.Write(m_ErrorCode);
            m_SurfaceBoundary.Encode(stream);
        }

        public void Decode(BinaryStream stream)
        {
            stream.Read(out m_ErrorCode);
            // Decodes into the existing SurfaceBoundary instance rather than creating a new one.
            m_SurfaceBoundary.Decode(stream);
        }

        public int ErrorCode
        {
            get
            {
                return m_ErrorCode;
            }
            set
            {
                this.m_ErrorCode = value;
            }
        }
        public SurfaceBoundary SurfaceBoundary
        {
            get { return m_SurfaceBoundary; }
            set { m_SurfaceBoundary = value; }
        }

        /// <summary>
        /// Starts as GENERAL_FAILURE, so a result that is never set or decoded reports failure.
        /// </summary>
        private int m_ErrorCode = (int)ErrorCodes.GENERAL_FAILURE;
        private SurfaceBoundary m_SurfaceBoundary = new SurfaceBoundary();
    }
}
