/*
 * Carries a single int error code, which is written and read directly through the backing field.
 * The initializer sets GENERAL_FAILURE, but the constructor body runs after it and sets SUCCESS,
 * so a new result reports SUCCESS.
 */
namespace Cyvovo.Beldalio.Service.Commands
{
    using Cyvovo.Beldalio.Service.Streaming;
    
    public class UseModuleLoginCommandResult : IStreaming, ICommandResult
    {
        private int m_ErrorCode = (int)ErrorCodes.GENERAL_FAILURE;
        
        public UseModuleLoginCommandResult()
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
