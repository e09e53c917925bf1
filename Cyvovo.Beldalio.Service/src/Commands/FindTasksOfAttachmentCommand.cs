using System;
using System.Collections.Generic;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// Command class that represents the query 'search for tasks belonging to attachment'
    /// </summary>
    public class FindTasksOfAttachmentCommand : BeldalioCommandBase
    {
        /// <summary>
        /// sedn command to the server
        /// </summary>
        /// <param name="invokerStrategy"></param>
        public override void Invoke(ICommandInvokerStrategy invokerStrategy)
        {
            invokerStrategy.Invoke(this);
        }
        /// <summary>
        /// get the result object that holds the result structure. 
        /// </summary>
        public override ICommandResult Result
        {
            get { return m_result; }
        }
        /// <summary>
        /// get the command id for the command
        /// </summary>
        public override CommandIds CommandId
        {
            get { return CommandIds.FIND_TASKS_OF_ATTACHMENT; }
        }

        /// <summary>
        /// Encodes the command in the given stream, order of items must be the same when the object is encoded and decoded.
        /// </summary>
        /// <param name="stream"></param>
        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            stream.Write(m_File);
            // The flag is a long and is written after the file name; both ends must use the same
            // width and order.
            stream.Write(m_PathAndExtensionFlag);
            // The result is sent along with the request, so its list and error code are on the
            // wire in both directions.
            m_result.Encode(stream);
        }

        /// <summary>
        /// Decodes the command from the given stream, order of items must be the same when the object is encoded and decoded.
        /// </summary>
        /// <param name="stream"></param>
        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            stream.Read(out m_File);
            stream.Read(out m_PathAndExtensionFlag);
            m_result.Decode(stream);
        }

        #region public methods
        public string File
        {
            get { return m_File; }
            set { m_File = value; }
        }
        public long PathAndExtensionFlag
        {
            get { return m_PathAndExtensionFlag; }
            set { m_PathAndExtensionFlag = value; }
        }
        #endregion
        #region private attributes
        string m_File = "";
        long m_PathAndExtensionFlag = 0;
        FindTasksOfAttachmentCommandResult m_result = new FindTasksOfAttachmentCommandResult();
        #endregion
    }

    #region command result
    /// <summary>
    /// Command result for FindTasksOfAttachmentCommand
    /// </summary>
    public class FindTasksOfAttachmentCommandResult : ICommandResult
    {
        #region public methods
        /// <summary>
        /// initialize members with valid data.
        /// </summary>
        public FindTasksOfAttachmentCommandResult()
        {
            // Overrides the ERROR initializer, so a new result reports OK.
            m_ErrorCode = (int)ResultErrorCodes.OK;
        }
        public int ErrorCode
        {
            get { return m_ErrorCode; }
            set { m_ErrorCode = value; }
        }

        #region ICommandResult Member

        public void Encode(BinaryStream stream)
        {
            // The count precedes the entries so the reader knows how many strings to read.
            stream.Write(TaskGUIDList.Count);
            foreach (var tmpGuidStr in TaskGUIDList)
            {
                // Task ids are kept as strings and are not parsed as GUIDs here.
                stream.Write(tmpGuidStr);
            }
            stream.Write(m_ErrorCode);
        }
        public void Decode(BinaryStream stream)
        {
            int count;
            stream.Read(out count);
            // Cleared first so decoding into a reused result does not append to old entries.
            TaskGUIDList.Clear();
            for (int i = 0; i < count; ++i)
            {
                string tmpGuidStr;
                stream.Read(out tmpGuidStr);
                TaskGUIDList.Add(tmpGuidStr);
            }

            stream.Read(out m_ErrorCode);
        }

        #endregion
        public List<string> TaskGUIDList
        {
            get
            {
                // Created lazily, so the property never returns null even after being set to null.
                if (m_TaskGUIDs == null)
                {
                    m_TaskGUIDs = new List<string>();
                }
                return m_TaskGUIDs;
            }
            set { m_TaskGUIDs = value; }
        }
        #endregion
        #region private attributes
        private List<string> m_TaskGUIDs = null;
        int m_ErrorCode = (int)ResultErrorCodes.ERROR; // default value 
#endregion
    }
    #endregion
}
