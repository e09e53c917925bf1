/*
 * Holds an error code, a task definition name and a tag; the code is written first, then the two
 * strings.
 */
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    public class GetTaskDefinitionNameByIdCommandResult : ICommandResult, IStreaming
    {
        #region Encode/Decode

        public void Encode(BinaryStream stream)
        {
            stream.Write(this.m_ErrorCode);
            stream.Write(m_TaskDefinitionName);
            stream.Write(m_TAG);
        }

        public void Decode(BinaryStream stream)
        {
            stream.Read(out m_ErrorCode);
            stream.Read(out m_TaskDefinitionName);
            // The tag is read last to match Encode; reordering either side shifts the strings.
            stream.Read(out m_TAG);
        }

        #endregion

        #region Result
        
        public int ErrorCode
        {
            get { return this.m_ErrorCode; }
            set { this.m_ErrorCode = value; }
        }

        public string TaskDefinitionName
        {
            get { return m_TaskDefinitionName; }
            set { m_TaskDefinitionName = value; }
        }

        public string TAG
        {
            get { return m_TAG; }
            set { m_TAG = value; }
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// No constructor overrides this, so it stays -1 until set or decoded, and the strings
        /// start empty.
        /// </summary>
        private int m_ErrorCode = -1;
        private string m_TaskDefinitionName = "";
        private string m_TAG = "";

        #endregion
    }
}
