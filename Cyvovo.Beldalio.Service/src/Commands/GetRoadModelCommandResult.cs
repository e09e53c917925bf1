/*
 * Holds a road model path and an error code, written and read in that order.
 */
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    public class GetRoadModelCommandResult : ICommandResult, IStreaming
    {
        public GetRoadModelCommandResult()
        {
            // Runs after the -1 initializer, so a new result reports 0.
            m_ErrorCode = 0;    // This will be overwritten on error...
        }

        #region Result

        public int ErrorCode
        {
            get { return m_ErrorCode; }
            set { m_ErrorCode = value; }
        }

        public void Encode(BinaryStream stream)
        {
            stream.Write(this.m_RoadModelPath);
            stream.Write(this.m_ErrorCode);
        }

        public void Decode(BinaryStream stream)
        {
            // The path must come first to match Encode; swapping the order on either side
            // misaligns the stream.
            stream.Read(out this.m_RoadModelPath);
            stream.Read(out this.m_ErrorCode);
        }

        public string RoadModelPath
        {
            get { return m_RoadModelPath; }
            set { m_RoadModelPath = value; }
        }

        #endregion

        #region Private Fields

        private int m_ErrorCode = -1;
        
        private string m_RoadModelPath = "";

        #endregion
    }
}
