/*
 * Holds one error code, encoded as a single int and reachable through its public members as well
 * as explicit ICommandResult and IStreaming implementations.
 */
using Cyvovo.Beldalio.Service.Streaming;
using System.ServiceModel;


namespace Cyvovo.Beldalio.Service.Commands
{
    public class RunActionCommandResult : ICommandResult, IStreaming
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

        int m_ErrorCode = (int)ErrorCodes.ERROR;
        public int ErrorCode
        {   get { return m_ErrorCode; }
            set { m_ErrorCode = value; }
        }

        #endregion

        /// <summary>
        /// The explicit interface members forward to the same m_ErrorCode field and to the public
        /// Encode and Decode, so every view of the object reads and writes the same state.
        /// </summary>
        int ICommandResult.ErrorCode
        {
            get { return m_ErrorCode; }
            set { m_ErrorCode = value; }
        }

        void IStreaming.Encode(BinaryStream stream)
        {
            Encode(stream);
        }

        void IStreaming.Decode(BinaryStream stream)
        {
            Decode(stream);
        }
    }
}
