/*
 * Carries a single int error code, which Encode writes and Decode reads straight into the backing
 * field. The field initializer sets GENERAL_FAILURE, but the constructor body runs after it and
 * replaces that value with SUCCESS, so a new result reports SUCCESS until it is set or decoded.
 */
namespace Cyvovo.Beldalio.Service.Commands
{
    using Cyvovo.Beldalio.Service.Streaming;
    
    public class UpdateQueryObjectIdsCommandResult : IStreaming, ICommandResult
    {
        private int m_ErrorCode = (int)ErrorCodes.GENERAL_FAILURE;
        
        public UpdateQueryObjectIdsCommandResult()
        {
            m_ErrorCode = (int)ErrorCodes.SUCCESS;
        }

        public void Encode(BinaryStream stream)
        {
            stream.Write(m_ErrorCode);
        }

        public void Decode(BinaryStream stream)
        {
            stream.Read(out m_ErrorCode);
        }


        #region ICommandResult properties

        public int ErrorCode
        {
            get { return m_ErrorCode; }
            set { this.m_ErrorCode = value; }
        }
        #endregion
    }
}
