/*
 * Carries a list of HeightInfo entries and an error code across a BinaryStream. Encode writes the
 * entry count, then each entry, then the error code, and Decode reads that same sequence back.
 * Nothing on the wire names the fields, so the two methods must always change together.
 */
using System;
using System.Collections.Generic;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    public class GetHeightCommandResult : ICommandResult, IStreaming
    {     
        public void Encode(BinaryStream stream)
        {
            stream.Write(m_heights.Count);
            foreach (HeightInfo info in m_heights)
            {
                info.Encode(stream);
            }
            stream.Write(m_errorCode);
        }

        public void Decode(BinaryStream stream)
        {
            int nNumberOfHeightsInResult;
            stream.Read(out nNumberOfHeightsInResult);
            // Clearing first means that decoding into a reused instance replaces the earlier
            // entries instead of adding to them.
            m_heights.Clear();

            for (int nIndex = 0; nIndex < nNumberOfHeightsInResult; nIndex++)
            {
                HeightInfo heightInfoInResult = new HeightInfo();
                heightInfoInResult.Decode(stream);
                m_heights.Add(heightInfoInResult);
            }

            stream.Read(out m_errorCode);
        }

        public List<HeightInfo> Heights
        {
            get { return m_heights; }
            set { m_heights = value; }
        }

        public int ErrorCode
        {
            get { return m_errorCode; }
            set { m_errorCode = value; }
        }

        #region Private Fields

        private List<HeightInfo> m_heights = new List<HeightInfo>();

        /// <summary>
        /// Stays -1 until it is set or decoded, because no constructor overrides it.
        /// </summary>
        private int m_errorCode = -1;

        #endregion Private Fields
    }
}
