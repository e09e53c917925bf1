/*
 * Serializes a request linking a task to a set of alignment task identifiers and a center line
 * task identifier. Encode writes the header, the task Guid as a string, the count, each alignment
 * identifier string, the center line string, then the embedded result. Decode reads the same order
 * back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

using Cyvovo.Beldalio.Service.Streaming;
using System.ServiceModel;

namespace Cyvovo.Beldalio.Service.Commands
{
    public class SaveAlignmentObjectIdsCommand : BeldalioCommandBase
    {
        private Guid m_taskGuid = Guid.Empty;
        /// <summary>
        /// Alignment identifiers are kept as strings and sent verbatim. Only the main task Guid is
        /// parsed, so entries here pass through Decode without any format check.
        /// </summary>
        private List<String> m_alignmentTaskGuidList;
        private String m_centerLineTaskGuid = "";

        //Override
        public override void Invoke(ICommandInvokerStrategy invokerStrategy)
        {
            invokerStrategy.Invoke(this);
        }

        /// <summary>
        /// readonly fixes which instance is held, but Decode still changes its contents in place.
        /// </summary>
        readonly SaveAlignmentObjectIdsCommandResult m_result = new SaveAlignmentObjectIdsCommandResult();

        public override ICommandResult Result
        {
            get
            {
                return m_result;
            }
        }
        public override CommandIds CommandId
        {
            get
            {
                return CommandIds.SAVE_ALIGNMENTOBJECTIDS;
            }
        }
        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            stream.Write(m_taskGuid.ToString());
            // For example, two identifiers encode as 2 followed by both strings, with the center
            // line string after them.
            stream.Write(this.AlignmentTaskGUIDList.Count);
            foreach (String alignmentTaskGuid in this.AlignmentTaskGUIDList)
                stream.Write(alignmentTaskGuid);
            stream.Write(this.CenterLineTaskGuid);
            m_result.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);

            string tempTaskGuid;
            stream.Read(out tempTaskGuid);
            m_taskGuid = new Guid(tempTaskGuid);

            int count;
            stream.Read(out count);

            // Cleared in place, so the decoded identifiers replace any existing ones in the same
            // list object.
            AlignmentTaskGUIDList.Clear();
            for (int i = 0; i < count; ++i)
            {
                
                string alignmentTaskGuid;
                stream.Read(out alignmentTaskGuid);
                AlignmentTaskGUIDList.Add(alignmentTaskGuid);
            }

            stream.Read(out m_centerLineTaskGuid);

            m_result.Decode(stream);
        }

        public Guid TaskGuid
        {
            get { return m_taskGuid; }
            set { m_taskGuid = value; }
        }

        public List<string> AlignmentTaskGUIDList
        {
            // Creates the list on first read when it is null, including after a null assignment.
            get { return m_alignmentTaskGuidList ?? (m_alignmentTaskGuidList = new List<string>()); }
            set { m_alignmentTaskGuidList = value; }
        }

        public string CenterLineTaskGuid
        {
            get { return m_centerLineTaskGuid; }
            set { m_centerLineTaskGuid = value; }
        }
    }
}
