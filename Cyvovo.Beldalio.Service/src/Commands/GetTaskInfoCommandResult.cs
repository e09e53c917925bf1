/*
 * Holds a task id, a name, a description and an error code, streamed in that order with the code
 * last.
 */
using System;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    public class GetTaskInfoCommandResult : ICommandResult, IStreaming
    {

        public void Encode(BinaryStream stream)
        {
            // The id is a 64-bit value, and Decode reads it into the same field, so the type is
            // the same on both sides.
            stream.Write(this.m_TaskId);

            stream.Write(this.m_TaskName);
            stream.Write(this.m_Description);

            stream.Write(this.m_ErrorCode);
        }

        public void Decode(BinaryStream stream)
        {
            stream.Read(out m_TaskId);
            stream.Read(out m_TaskName);
            stream.Read(out m_Description);
            // Read last because Encode writes it last.
            stream.Read(out m_ErrorCode);
        }

        #region Result
        public int ErrorCode
        {
            get { return m_ErrorCode; }
            set { m_ErrorCode = value; }
        }

        public string TaskName
        {
            get { return m_TaskName; }
            set { m_TaskName = value; }
        }

        public string Description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }

        public long TaskId
        {
            get { return m_TaskId; }
            set { m_TaskId = value; }
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// No constructor overrides this, so it stays -1 until set or decoded.
        /// </summary>
        private int m_ErrorCode = -1;
        private string m_TaskName = "";
        private string m_Description = "";
        private Int64 m_TaskId = 0;

        #endregion
    }
}
