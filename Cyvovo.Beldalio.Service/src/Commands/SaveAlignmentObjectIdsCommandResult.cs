/*
 * Holds the single int error code returned for saving alignment object ids, encoded and decoded as
 * one value.
 */
using Cyvovo.Beldalio.Service.Streaming;
using System.ServiceModel;

namespace Cyvovo.Beldalio.Service.Commands
{
    public class SaveAlignmentObjectIdsCommandResult : ICommandResult
    {
        private int m_ErrorCode = (int)ErrorCodes.ERROR;

        public SaveAlignmentObjectIdsCommandResult()
        {
            // The constructor replaces the ERROR default with OK, so only Decode or the setter
            // makes it report anything else.
            m_ErrorCode = (int)ErrorCodes.OK;
        }
        public void Encode(BinaryStream stream)
        {
            stream.Write(m_ErrorCode);
        }

        public void Decode(BinaryStream stream)
        {
            stream.Read(out m_ErrorCode);
        }

        #region "Properties"
        public int ErrorCode
        {
            get { return m_ErrorCode; }
            set { m_ErrorCode = value; }
        }
        #endregion
    }
}
