using System;
using System.Collections.Generic;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// Command class that stores the object ids and task ids of a query
    /// </summary>
    public class SetQueryObjectIdsCommand : BeldalioCommandBase
    {
        Guid m_TaskGUID = Guid.Empty;
        string m_queryName = "";
        SetQueryObjectIdsCommandResult m_result = new SetQueryObjectIdsCommandResult();

        /// <summary>
        /// initializes the ObjectIdList
        /// </summary>
        public SetQueryObjectIdsCommand()
        {
            // Both lists are created here so Encode can read their counts without a null check.
            ObjectIdList = new List<string>();
            TaskIdList = new List<string>();
        }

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
            get { return CommandIds.SET_QUERY_OBJECTIDS; }
        }

        /// <summary>
        /// Encodes the command in the given stream, order of items must be the same when the object is encoded and decoded.
        /// </summary>
        /// <param name="stream"></param>
        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            // Fields go in this order: task GUID, query name, object ids, task ids, result.
            stream.Write(m_TaskGUID.ToString());
            stream.Write(m_queryName);
            // Each list is prefixed by its count so the reader knows where it ends.
            stream.Write(ObjectIdList.Count);
            for (int cnt = 0; cnt < ObjectIdList.Count; cnt++)
                stream.Write(ObjectIdList[cnt]);
            // The task id list is written separately from the object id list with its own count,
            // so the two lengths are not checked against each other.
            stream.Write(TaskIdList.Count);
            for (int cnt = 0; cnt < TaskIdList.Count; cnt++)
                stream.Write(TaskIdList[cnt]);
            m_result.Encode(stream);
        }

        /// <summary>
        /// Decodes the command from the given stream, order of items must be the same when the object is encoded and decoded.
        /// </summary>
        /// <param name="stream"></param>
        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);

            string tmpGuidStr;
            stream.Read(out tmpGuidStr);
            // Throws if the string is not a valid GUID.
            m_TaskGUID = new Guid(tmpGuidStr);
            stream.Read(out m_queryName);

            int objectCount, taskCount;
            stream.Read(out objectCount);

            // Cleared before filling so a reused command does not keep old ids.
            ObjectIdList.Clear();
            for (int cnt = 0; cnt < objectCount; cnt++)
            {
                string tmpStr;
                stream.Read(out tmpStr);
                ObjectIdList.Add(tmpStr);
            }
            stream.Read(out taskCount);
            // Read with its own count, which may differ from the object count.
            TaskIdList.Clear();
            for (int cnt = 0; cnt < taskCount; cnt++)
            {
                string tmpStr;
                stream.Read(out tmpStr);
                TaskIdList.Add(tmpStr);
            }
            // Reads the result last, matching Encode.
            m_result.Decode(stream);
        }

        #region public methods

        /// <summary>
        /// GUID of task
        /// </summary>
        public Guid TaskGUID
        {
            get { return m_TaskGUID; }
            set { m_TaskGUID = value; }
        }
        /// <summary>
        /// name of query that should be stored
        /// </summary>
        public string QueryName
        {
            get { return m_queryName; }
            set { m_queryName = value; }
        }
    #endregion

        /// <summary>
        /// IDs of objects that should be stored.
        /// </summary>
        public List<string> ObjectIdList { get; set; }

        /// <summary>
        /// IDs of Tasks that should be stored. Must match the ObjectIdList.
        /// </summary>
        public List<string> TaskIdList { get; set; }
    }

    /// <summary>
    /// Result class for command SetQueryObjectIdsCommand
    /// </summary>
    public class SetQueryObjectIdsCommandResult : ICommandResult
    {
        /// <summary>
        /// initialize members with valid data.
        /// </summary>
        public SetQueryObjectIdsCommandResult()
        {
            // Overrides the ERROR initializer, so a new result reports OK.
            m_ErrorCode = (int)ResultErrorCodes.OK;
        }

        #region ICommandResult Member

        public void Encode(BinaryStream stream)
        {
            stream.Write(m_ErrorCode);
        }
        public void Decode(BinaryStream stream)
        {
            stream.Read(out  m_ErrorCode);
        }
        /// <summary>
        /// Error code, result of the query
        /// </summary>
        public int ErrorCode
        {
            get { return m_ErrorCode; }
            set { m_ErrorCode = value; }
        }
        #endregion

        #region private attributes
        int m_ErrorCode = (int)ResultErrorCodes.ERROR; // default value 
        #endregion
    }
}
