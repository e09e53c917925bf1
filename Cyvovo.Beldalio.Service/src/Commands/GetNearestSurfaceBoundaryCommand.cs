/*
 * Carries a point, a task GUID and a flag to an invoker strategy, with a result holding a
 * SurfaceBoundary, and serializes all of them through one BinaryStream. Encode writes the base
 * fields, then X and Y, the GUID as text and the flag, then the embedded result. Decode must read
 * the same fields in the same order so that both sides stay aligned. Invoke passes the command
 * itself to the strategy.
 */
namespace Cyvovo.Beldalio.Service.Commands
{
    using Cyvovo.Beldalio.Service.Streaming;

    public class GetNearestSurfaceBoundaryCommand : BeldalioCommandBase
    {
        public GetNearestSurfaceBoundaryCommand()
        {
        }

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);

            // Only X and Y are written, so Decode rebuilds the point with its third constructor
            // argument fixed at 0.
            stream.Write(m_point.X);
            stream.Write(m_point.Y);
            stream.Write(m_TaskGUID.ToString());
            stream.Write(m_useTempQuadri);

            // The result follows the request fields in the same stream, so Decode reads it last.
            m_result.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);

            double X;
            stream.Read(out X);
            double Y;
            stream.Read(out Y);
            Pos = new Point(X, Y, 0);
            string strGUID;
            stream.Read(out strGUID);
            // If the text is not a valid GUID, the Guid constructor throws here, after Pos has
            // already been replaced.
            m_TaskGUID = new System.Guid(strGUID);
            stream.Read(out m_useTempQuadri);
            m_result.Decode(stream);
        }

        public override void Invoke(ICommandInvokerStrategy invokerStrategy)
        {
            invokerStrategy.Invoke(this);
        }

        public override ICommandResult Result
        {
            get
            {
                return m_result;
            }
        }

        public override CommandIds CommandId
        {
            get
            {
                return CommandIds.GET_NEARESTSURFACEBOUNDARY;
            }
        }

        public Point Pos
        {
            get
            {
                return m_point;
            }

            set
            {
                m_point = value;
            }
        }

        public System.Guid TaskGUID
        {
            get
            {
                return m_TaskGUID;
            }
            set
            {
                m_TaskGUID = value;
            }
        }

        public bool UseTempQuadri
        {
            get
            {
                return m_useTempQuadri;
            }
            set
            {
                       m_useTempQuadri = value;
            }
        }

        private Point m_point;
        private System.Guid m_TaskGUID = System.Guid.Empty;
        /// <summary>
        /// Created once with the command and never reassigned, so Result returns this instance, and
        /// Decode fills it in place.
        /// </summary>
        private GetNearestSurfaceBoundaryCommandResult m_result = new GetNearestSurfaceBoundaryCommandResult();
        private bool m_useTempQuadri = false;
    }
}
