/*
 * Carries the GET_TMGREG6 reply: an int record list and an error code. These are written as count,
 * values, error code and read back in that sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Cyvovo.Beldalio.Service.Streaming;
using System.ServiceModel;

namespace Cyvovo.Beldalio.Service.Commands
{
    public class GetTMGReg6CommandResult : ICommandResult
    {
        public GetTMGReg6CommandResult()
        {
            m_ErrorCode = (int)ErrorCodes.OK;
        }
        public void Encode(BinaryStream stream)
        {
            stream.Write(RecordList.Count);
            // The count goes first so the reader knows how many ints follow. For example, records
            // 4 and 9 encode as 2, 4, 9, then the error code.
            for (int i = 0; i < RecordList.Count; i++)
                stream.Write(RecordList[i]);

            stream.Write(m_ErrorCode);
        }

        public void Decode(BinaryStream stream)
        {
            int count = 0;
            stream.Read(out count);
            // A fresh list is built on every Decode rather than clearing the old one, so
            // previously obtained RecordList references are not updated.
            m_RecordList = new List<int>();
            for (int i = 0; i < count; ++i)
            {
                int item;
                stream.Read(out item);
                m_RecordList.Add(item);
            }
            stream.Read(out m_ErrorCode);
        }

        public String print()
        {
            StringBuilder s = new StringBuilder();
            return s.ToString();
        }

        #region Properties

        /// <summary>
        /// The constructor replaces this ERROR initializer with OK; only Decode or the setter
        /// changes it after that.
        /// </summary>
        int m_ErrorCode = (int)ErrorCodes.ERROR;
        public int ErrorCode
        {
            get { return m_ErrorCode; }
            set { m_ErrorCode = value; }
        }

        private List<Int32> m_RecordList = new List<Int32>();
        public List<Int32> RecordList
        {
            get { return m_RecordList; }
            set { m_RecordList = value; }
        }

        #endregion
    }
}
