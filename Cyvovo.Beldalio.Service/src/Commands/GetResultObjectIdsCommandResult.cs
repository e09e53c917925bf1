/*
 * Holds a list of object id strings and an error code. The stream carries the count, then each id
 * string, then the error code. The list is created on first access, so Encode and Decode always
 * work on a non-null list.
 */
using System;
using System.Collections.Generic;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    public class GetResultObjectIdsCommandResult : ICommandResult, IStreaming
    {
        public GetResultObjectIdsCommandResult()
        {
            m_ErrorCode = 0;    // This will be overwritten on error...
        }

        public void Encode(BinaryStream stream)
        {            
            // With no ids, the stream holds only 0 followed by the error code.
            stream.Write(this.ObjectIdList.Count);
            for (int i = 0; i < this.ObjectIdList.Count; i++)
                stream.Write(this.ObjectIdList[i]);
            stream.Write(this.m_ErrorCode);
        }

        public void Decode(BinaryStream stream)
        {            
            int numOfObjectIds;
            stream.Read(out numOfObjectIds);
            // Clearing reuses the existing list, so callers that hold a reference to it see the
            // decoded ids.
            ObjectIdList.Clear();
            for (int i = 0; i < numOfObjectIds; i++)
            {
                string str;
                stream.Read(out str);
                ObjectIdList.Add(str);
            }
            stream.Read(out m_ErrorCode);
        }

        #region Result
        
        public int ErrorCode
        {
            get { return m_ErrorCode; }
            set { m_ErrorCode = value; }
        }

        public List<string> ObjectIdList
        {
            get 
            {
                // Setting null is allowed; the next read creates a fresh empty list.
                if (m_objectIdList == null)
                    m_objectIdList = new System.Collections.Generic.List<string>();
                return m_objectIdList; 
            }
            set { m_objectIdList = value; }
        }

        #endregion

        #region Private Fields

        private int m_ErrorCode = -1;
        private List<string> m_objectIdList = null;
        #endregion
    }
}
