/*
 * Carries a task GUID and a query name as a command with id GET_CONNECTED_TASKS, together with a
 * result that holds a list of task GUID strings and an error code. Encode writes the base fields,
 * then the task GUID as a string, then the query name, and then the result. Decode reads the same
 * items in the same order, so a field added to one must be added at the same position in the
 * other. Invoke hands the command to the given strategy.
 */
using System;
using System.Collections.Generic;
using Cyvovo.Beldalio.Service;

using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// get connected tasks online command for merging ics tasks
    /// </summary>
    public class GetConnectedTasksCommand : BeldalioCommandBase
    {   
        #region public methods
        #region IBeldalioCommand Member

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            // Guid.ToString() gives the hyphenated form that new Guid(string) in Decode parses
            // back.
            stream.Write(m_TaskGUID.ToString());
            stream.Write(m_queryName);

            // The result is written after the command's own fields, so Decode must read it last.
            m_result.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            string tmpGuidStr;
            // new Guid throws FormatException if the read string is not a GUID, and the query name
            // and result are then left unread.
            stream.Read(out tmpGuidStr); m_TaskGUID = new Guid(tmpGuidStr);
            stream.Read(out m_queryName);

            m_result.Decode(stream);
        }

        public override void Invoke(ICommandInvokerStrategy invokerStrategy)
        {
            invokerStrategy.Invoke(this);
        }
        public override ICommandResult Result
        {
            get { return m_result; }
        }

        public override CommandIds CommandId
        {
            get { return CommandIds.GET_CONNECTED_TASKS; }
        }
        /// <summary>
        /// GUID of Task to get connected tasks for
        /// </summary>
        public Guid TaskGUID
        {
            get { return m_TaskGUID; }
            set { m_TaskGUID = value; }
        }
        /// <summary>
        /// name of the set query
        /// </summary>
        public string QueryName
        {
            get { return m_queryName; }
            set { m_queryName = value; }
        }

  
        #endregion
        #endregion
        #region private attribs
        Guid m_TaskGUID = Guid.Empty;
        string m_queryName = "";
        /// <summary>
        /// Created once with the command and returned by Result, so Decode fills the same instance
        /// that callers see.
        /// </summary>
        GetConnectedTasksCommandResult m_result = new GetConnectedTasksCommandResult();
        #endregion
    }


    #region command result
    /// <summary>
    /// get connected tasks command result class
    /// </summary>
    public class GetConnectedTasksCommandResult : ICommandResult
    {
        #region public methods

        #region ICommandResult Member
        /// <summary>
        /// encode the class in the stream
        /// </summary>
        /// <param name="stream"></param>
        public void Encode(BinaryStream stream)
        {
            // The count is written first so Decode knows how many strings follow; for example, two
            // GUIDs produce 2, the first string, the second string, then the error code.
            stream.Write(TaskGUIDList.Count);
            for ( int i = 0; i < TaskGUIDList.Count; i++)
              stream.Write(TaskGUIDList[i]);

            stream.Write(m_ErrorCode);
        }
        /// <summary>
        /// decode the class from the stream
        /// </summary>
        /// <param name="stream"></param>
        public void Decode(BinaryStream stream)
        {
            int count;
            stream.Read(out count);
            // Clearing first makes a decode replace the list contents instead of appending to
            // entries left from an earlier decode.
            TaskGUIDList.Clear();
            for ( int i = 0; i < count; i++ )
            {
                string iteratorString;
                stream.Read(out iteratorString);
                TaskGUIDList.Add(iteratorString);
            }
            stream.Read(out m_ErrorCode);
        }
        public List<string> TaskGUIDList
        {
            get
            {
                // Created on first access, and again after the setter is given null, so Encode and
                // Decode never see a null list.
                if (m_taskGUIDList == null)
                {
                    m_taskGUIDList = new List<string>();
                }
                return m_taskGUIDList;
            }
            set { m_taskGUIDList = value; }
        }
        /// <summary>
        /// public accessor to error code member
        /// </summary>
        public int ErrorCode
        {
            // Starts as ResultErrorCodes.ERROR, since this class has no constructor that changes
            // it, until Decode or the setter replaces it.
            get { return m_ErrorCode; }
            set { m_ErrorCode = value; }
        }
        #endregion
        #endregion
        #region private data
        List<string> m_taskGUIDList = null;
        /// <summary>
        /// -1 default value
        /// </summary>
        int m_ErrorCode = (int)ResultErrorCodes.ERROR;
        #endregion
    }
    #endregion
}
