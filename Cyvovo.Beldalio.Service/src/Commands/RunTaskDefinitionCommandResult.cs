/*
 * Carries only an error code as one int.
 */
using Cyvovo.Beldalio.Service.Streaming;
using System.ServiceModel;


namespace Cyvovo.Beldalio.Service.Commands
{
    public class RunTaskDefinitionCommandResult : ICommandResult
    {
        public void Encode(BinaryStream stream)
        {
            stream.Write(m_ErrorCode);
        }

        public void Decode(BinaryStream stream)
        {
            stream.Read(out m_ErrorCode);
        }

        #region Properties

        /// <summary>
        /// No constructor resets it, so a new result reports ERROR until set or decoded.
        /// </summary>
        int m_ErrorCode = (int)ErrorCodes.ERROR;
        public int ErrorCode
        {   get { return m_ErrorCode; }
            set { m_ErrorCode = value; }
        }

        #endregion
    }
}
