/*
 * Carries a list of alignment records and an error code. They are serialized as a count, then each
 * record's own encoding, then the error code. Decode reads the same sequence back into the lazily
 * created list, so writer and reader must keep this order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cyvovo.Beldalio.Service.Streaming;
using System.ServiceModel;

namespace Cyvovo.Beldalio.Service.Commands
{
    public class GetAlignmentsInfoCommandResult : ICommandResult
    {
        /// <summary>
        /// Starts as ERROR, but the constructor sets OK, so a fresh result reports OK until Decode
        /// or a caller changes it.
        /// </summary>
        private int m_ErrorCode = (int)ErrorCodes.ERROR;

        public GetAlignmentsInfoCommandResult() 
        {
            m_ErrorCode = (int)ErrorCodes.OK;
        }

        private List<AlignmentInfo> m_alignmentsInfoList = null;

        public void Encode(BinaryStream stream)
        {
            stream.Write(AlignmentsInfoList.Count);
            for (int i = 0; i < AlignmentsInfoList.Count; i++)
            {
                AlignmentInfo ai = AlignmentsInfoList[i];
                ai.Encode(stream);
            }
            stream.Write(m_ErrorCode);
        }

        public void Decode(BinaryStream stream)
        {
            int count;
            stream.Read(out count);
            // Clears the existing list in place, so anyone already holding the list reference sees
            // the decoded records. A count of zero or less leaves the list empty.
            AlignmentsInfoList.Clear();
            for (int i = 0; i < count; ++i)
            {
                AlignmentInfo ai = new AlignmentInfo();
                ai.Decode(stream);
                AlignmentsInfoList.Add(ai);
            }
            stream.Read(out m_ErrorCode);
        } 
 
        #region "Properties"

        public int ErrorCode
        {
            get { return m_ErrorCode; }
            set { m_ErrorCode = value; }
        }

        public List<AlignmentInfo> AlignmentsInfoList
        {
            get
            {
                if (m_alignmentsInfoList == null)
                {
                    m_alignmentsInfoList = new List<AlignmentInfo>();
                }
                return m_alignmentsInfoList;
            }
            set { m_alignmentsInfoList = value; }
        }
        #endregion
    }
}
