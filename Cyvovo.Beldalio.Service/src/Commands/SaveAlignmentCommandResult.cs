/*
 * Reports the outcome of saving an alignment as a single int error code.
 */
using Cyvovo.Beldalio.Service.Streaming;
using System.ServiceModel;

namespace Cyvovo.Beldalio.Service.Commands
{
    public class SaveAlignmentCommandResult : ICommandResult
    {
        public SaveAlignmentCommandResult() 
        {
            // Overrides the ERROR initializer, so a newly created result reads OK until decoded or
            // set.
            m_ErrorCode = (int)ErrorCodes.OK;
        }
        int m_ErrorCode = (int)ErrorCodes.ERROR;
        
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
