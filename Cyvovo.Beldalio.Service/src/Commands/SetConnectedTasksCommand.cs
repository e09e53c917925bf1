/*
 * Carries a task GUID, a query name and a list of task GUID strings as a command with id
 * SET_CONNECTED_TASKS, and its result holds only an error code. Encode writes the base fields,
 * then the GUID string, then the query name, then the list count followed by each string, and then
 * the result. Decode reads them back in exactly that order. Invoke passes the command to the
 * supplied strategy.
 */
using System;
using System.Collections.Generic;
using Cyvovo.Beldalio.Service;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// set connected tasks online command , used for merging ics tasks  file
    /// </summary>
    public class SetConnectedTasksCommand : BeldalioCommandBase 
    {


        #region public methods
        #region IBeldalioCommand Member

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            stream.Write(m_TaskGUID.ToString());
            stream.Write(m_queryName);
            // The count prefix tells Decode where the list ends and the result begins; an empty
            // list writes only 0 and no strings.
            stream.Write ( TaskGUIDList.Count );
            for( int i = 0; i < TaskGUIDList.Count ;i++)
               stream.Write ( TaskGUIDList[i ] );

            // The result comes after the list, so the result's Decode must run only after all list
            // entries are read.
            m_result.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            string tmpGuidStr;
            // new Guid throws FormatException on a string that is not a GUID, stopping the decode
            // before the query name and list.
            stream.Read(out tmpGuidStr); m_TaskGUID = new Guid(tmpGuidStr);
            stream.Read(out m_queryName);

            int count;
            stream.Read(out count);
            // Clearing first makes a decode replace the list instead of appending to entries from
            // an earlier decode or from the caller.
            TaskGUIDList.Clear();
            for( int i = 0; i < count; i ++ )
            {
                string guid;
                stream.Read(out guid);
                TaskGUIDList.Add(guid);
            }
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
            get { return CommandIds.SET_CONNECTED_TASKS; }
        }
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
        /// <summary>
        /// list of task guids to set
        /// </summary>
        public List<string> TaskGUIDList
        {
            get
            {
                // Created lazily, and again after the setter is given null, so Encode and Decode
                // never see a null list.
                if (m_taskGUIDList == null)
                {
                    m_taskGUIDList = new List<string>();
                }
                return m_taskGUIDList;
            }
            set { m_taskGUIDList = value; }
        }
        #endregion
        #endregion
        #region private attribs
        Guid m_TaskGUID = Guid.Empty;
        string m_queryName = "";
        List<string> m_taskGUIDList = null;
        SetConnectedTasksCommandResult m_result = new SetConnectedTasksCommandResult();
        #endregion
    }


    #region command result
    /// <summary>
    /// set connected tasks command result class
    /// </summary>
    public class SetConnectedTasksCommandResult : ICommandResult
    {
        #region public methods

        #region ICommandResult Member
        /// <summary>
        /// encode the class in the stream
        /// </summary>
        /// <param name="stream"></param>
        public void Encode(BinaryStream stream)
        {
            // The error code is the only field; a fresh result reports ResultErrorCodes.ERROR
            // because no constructor changes the default.
            stream.Write(m_ErrorCode);
        }
        /// <summary>
        /// decode the class from the stream
        /// </summary>
        /// <param name="stream"></param>
        public void Decode(BinaryStream stream)
        {
            stream.Read(out m_ErrorCode);
        }
        /// <summary>
        /// public accessor to error code member
        /// </summary>
        public int ErrorCode
        {
            get { return m_ErrorCode; }
            set { m_ErrorCode = value; }
        }
        #endregion
        #endregion
        #region private data
        /// <summary>
        /// -1 default value
        /// </summary>
        int m_ErrorCode = (int)ResultErrorCodes.ERROR;
        #endregion
    }
    #endregion
}
