/*
 * Holds a list of int records and an error code for the GET_TMGREG3 reply. Encode writes the
 * record count, each int, then the error code, and Decode reads them back in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Cyvovo.Beldalio.Service.Streaming;
using System.ServiceModel;

namespace Cyvovo.Beldalio.Service.Commands
{
    public class GetTMGReg3CommandResult : ICommandResult
    {
        public GetTMGReg3CommandResult()
        {
            m_ErrorCode = (int)ErrorCodes.OK;
        }
        public void Encode(BinaryStream stream)
        {
            stream.Write(RecordList.Count);
            for (int i = 0; i < RecordList.Count; i++)
                stream.Write(RecordList[i]);

            stream.Write(m_ErrorCode);
        }

        public void Decode(BinaryStream stream)
        {
            int count = 0;
            stream.Read(out count);
            // Decode replaces the list with a new instance instead of clearing it, so a RecordList
            // reference taken before decoding keeps its old contents. A count of zero or less
            // yields an empty list.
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
        /// The ERROR initializer is overwritten with OK by the constructor, so new results report
        /// OK until set or decoded.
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
