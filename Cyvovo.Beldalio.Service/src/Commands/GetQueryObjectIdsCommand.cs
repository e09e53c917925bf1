using System;
using System.Collections.Generic;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// Command class that retrieves the object ids and task ids of a query
    /// </summary>
    public class GetQueryObjectIdsCommand : BeldalioCommandBase
    {
        Guid m_TaskGUID = Guid.Empty;
        string m_queryName = "";
        GetQueryObjectIdsCommandResult m_result = new GetQueryObjectIdsCommandResult();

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
            get { return CommandIds.GET_QUERY_OBJECTIDS; }
        }

        /// <summary>
        /// Encodes the command in the given stream, order of items must be the same when the object is encoded and decoded.
        /// </summary>
        /// <param name="stream"></param>
        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            // Only the task and query name identify what to fetch; the ids come back in the
            // result.
            stream.Write(m_TaskGUID.ToString());
            stream.Write(m_queryName);
            // The result is encoded along with the request, including its two lists.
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
            stream.Read(out  m_queryName);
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
        /// name of query to retrieve objects and task ids
        /// </summary>
        public string QueryName
        {
            get { return m_queryName; }
            set { m_queryName = value; }
        }
        #endregion
    }

    /// <summary>
    /// Result class for the command GetQueryObjectIdsCommand
    /// </summary>
    public class GetQueryObjectIdsCommandResult : ICommandResult
    {
        /// <summary>
        /// initialize members with valid data.
        /// </summary>
        public GetQueryObjectIdsCommandResult()
        {
            // Lists are created here so Encode and Decode never meet null on a fresh result.
            ObjectIdList = new List<string>();
            TaskIdList = new List<string>();
            // Overrides the ERROR initializer, so a new result reports OK.
            m_ErrorCode = (int)ResultErrorCodes.OK;
        }

        #region ICommandResult Member

        /// <summary>
        /// encode the class in the stream
        /// </summary>
        /// <param name="stream"></param>
        public void Encode(BinaryStream stream)
        {
            // Object ids with their count first, then task ids with their count, then the error
            // code; Decode follows the same order.
            stream.Write(ObjectIdList.Count);
            for (int cnt = 0; cnt < ObjectIdList.Count; cnt++)
                stream.Write(ObjectIdList[cnt]);
            stream.Write( TaskIdList.Count);
            for (int cnt = 0; cnt < TaskIdList.Count; cnt++)
                stream.Write(TaskIdList[cnt]);
           stream.Write ( m_ErrorCode );
        }
        /// <summary>
        /// decode the class from the stream
        /// </summary>
        /// <param name="stream"></param>
        public void Decode(BinaryStream stream)
        {
            int objectCount, taskCount;
            stream.Read(out objectCount);
            // Cleared before filling so decoding into a reused result replaces old entries instead
            // of appending.
            ObjectIdList.Clear();
            for (int cnt = 0; cnt < objectCount; cnt++)
            {
                string tmpStr;
                stream.Read(out tmpStr);
                ObjectIdList.Add(tmpStr);
            }
            stream.Read(out taskCount);
            // The task list has its own count and may differ in length from the object list.
            TaskIdList.Clear();
            for (int cnt = 0; cnt < taskCount; cnt++)
            {
                string tmpStr;
                stream.Read(out tmpStr);
                TaskIdList.Add(tmpStr);
            }
            // The error code comes last, after both lists.
            stream.Read(out m_ErrorCode);
        }

        /// <summary>
        /// Error code, result of the query
        /// </summary>
        public int ErrorCode
        {
            get { return m_ErrorCode; }
            set { m_ErrorCode = value; }
        }

        /// <summary>
        /// IDs of found objects
        /// </summary>
        public List<string> ObjectIdList { get; set; }

        /// <summary>
        /// IDs of found tasks
        /// </summary>
        public List<string> TaskIdList { get; set; }
        #endregion

        #region private attributes
        int m_ErrorCode = (int)ResultErrorCodes.ERROR; // default value 
        #endregion
    }
}
