/*
 * Carries a list of Section objects and an error code, streamed as the count, then each section,
 * then the code.
 */
using System;
using System.Collections.Generic;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    public class GetSectionCommandResult : ICommandResult, IStreaming
    {
        #region Constructors
        public GetSectionCommandResult()
        {
        }

        #endregion

        #region Getters/Setters
        public List<Section> Sections
        {
            get { return m_sections; }
            set { m_sections = value; }
        }

        public int ErrorCode
        {
            get { return m_ErrorCode; }
            set { m_ErrorCode = value; }
        }

        #endregion

        public void Encode(BinaryStream stream)
        {
            stream.Write(Sections.Count);
            foreach (Section section in Sections)
            {
                section.Encode(stream);
            }

            stream.Write(m_ErrorCode);
        }

        public void Decode(BinaryStream stream)
        {
            int numOfSections;
            stream.Read(out numOfSections);
            // Decode swaps in a new list rather than clearing the old one, so a list obtained
            // earlier from Sections keeps its old contents.
            m_sections = new List<Section>();
            for (int i = 0; i < numOfSections; i++)
            {
                Section section = new Section();
                // The section is added before it is decoded, so if its Decode throws, the partly
                // filled section stays in the list.
                m_sections.Add(section);
                section.Decode(stream);
            }
            stream.Read(out m_ErrorCode);
        }

        #region Private fields

        private List<Section> m_sections = new List<Section>();
        /// <summary>
        /// No constructor resets this, so it stays -1 until set or decoded.
        /// </summary>
        private int m_ErrorCode = -1;
        #endregion
    }
}
