/*
 * Holds an error code and a task GUID; the code is written first, and the GUID follows as text.
 */
using System;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    public class GetTaskDefinitionIDbyNameCommandResult : ICommandResult, IStreaming
    {
        #region Encode/Decode

        public void Encode(BinaryStream stream)
        {
            stream.Write(this.m_ErrorCode);
            stream.Write(this.m_TaskGUID.ToString());
        }

        public void Decode(BinaryStream stream)
        {
            stream.Read(out m_ErrorCode);
            string tmpGuidString;
            stream.Read(out tmpGuidString);
            // Throws FormatException on malformed text, after the error code has already been
            // read.
            this.m_TaskGUID = new Guid(tmpGuidString);
        }

        #endregion

        #region Result

        public int ErrorCode
        {
            get { return this.m_ErrorCode; }
            set { this.m_ErrorCode = value; }
        }

        public Guid TaskGUID
        {
            get { return m_TaskGUID; }
            set { m_TaskGUID = value; }
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// No constructor overrides this, so it stays -1 until set or decoded.
        /// </summary>
        private int m_ErrorCode = -1;
        private Guid m_TaskGUID = Guid.Empty;


        #endregion
    }
}
