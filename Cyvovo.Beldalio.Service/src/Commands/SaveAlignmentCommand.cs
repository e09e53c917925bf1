/*
 * Serializes a save request for an alignment: a task Guid, a list of horizontal elements, a list
 * of vertical PI elements and an int alignment type. Encode writes the header, the Guid string,
 * each list as a count followed by the elements' own encodings, the type, and then the embedded
 * result. Decode reads this sequence back into the same lists. Both lists are created on first
 * access, so encoding an untouched command writes two zero counts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Cyvovo.Beldalio.Service.Streaming;
using System.ServiceModel;

namespace Cyvovo.Beldalio.Service.Commands
{
    public class SaveAlignmentCommand : BeldalioCommandBase
    {
        private Guid m_alignmentTaskGUID = Guid.Empty;

        private List<HorizontalAlignmentElement> m_horizontalElements = null;
        private List<VerticalAlignmentPIElement> m_verticalElements = null;
        /// <summary>
        /// Defaults to 99, assigned both here and in the constructor, and is sent unchanged unless
        /// AlignmentType is set.
        /// </summary>
        private int m_iAlignmentType = 99;
        
        //Override
        public override void Invoke(ICommandInvokerStrategy invokerStrategy)
        {
            invokerStrategy.Invoke(this);
        }

        SaveAlignmentCommandResult m_result = new SaveAlignmentCommandResult();
        
        /// <summary>
        /// Leaves both lists null so the lazy getters create them on first use.
        /// </summary>
        public SaveAlignmentCommand()
        {
            m_horizontalElements = null;
            m_verticalElements = null;
            m_iAlignmentType = 99;
        }
        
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
                return CommandIds.SAVE_ALIGNMENT;
            }
        }
        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            stream.Write(AlignmentTaskGUID.ToString());
            // Each count precedes its elements so the reader knows where one list ends. For
            // example, three horizontal and no vertical elements encode as 3, three element
            // records, 0, then the type.
            stream.Write(this.HorizontalElements.Count);
            for(int i=0; i < this.HorizontalElements.Count; i++)
            {
                HorizontalAlignmentElement hae = this.HorizontalElements[i];
                hae.Encode(stream);
            }
            stream.Write(this.VerticalElements.Count);
            for (int i = 0; i < this.VerticalElements.Count; i++)
            {
                VerticalAlignmentPIElement vapie = this.VerticalElements[i];
                vapie.Encode(stream);
            }
            stream.Write(m_iAlignmentType);
            m_result.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            string tempTaskGuid;

            stream.Read(out tempTaskGuid);
            AlignmentTaskGUID = new Guid(tempTaskGuid);

            int count;

            stream.Read(out count);

            // Clearing in place keeps any outside reference to the list in step with the decoded
            // content. A count of zero or less leaves the list empty.
            HorizontalElements.Clear();

            for (int i = 0; i < count; ++i)
            {
                HorizontalAlignmentElement hae = new HorizontalAlignmentElement();
                hae.Decode(stream);
                HorizontalElements.Add(hae);
            }
            int count2;
            stream.Read(out count2);
            VerticalElements.Clear();
            for(int i=0; i < count2; ++i)
            {
                VerticalAlignmentPIElement vapie = new VerticalAlignmentPIElement();
                vapie.Decode(stream);
                VerticalElements.Add(vapie);
            }
            stream.Read(out m_iAlignmentType);

            m_result.Decode(stream);
        }

        public Guid AlignmentTaskGUID
        {
            get { return m_alignmentTaskGUID; }
            set { m_alignmentTaskGUID = value; }
        }

        public List<HorizontalAlignmentElement> HorizontalElements
        {
            // A null given to the setter is replaced by a new empty list on the next get, so
            // Encode and Decode always get a list here.
            get { if (m_horizontalElements == null) { m_horizontalElements = new List<HorizontalAlignmentElement>(); } return m_horizontalElements; }
            set { m_horizontalElements = value; }
        }

        public List<VerticalAlignmentPIElement> VerticalElements
        {
            get { if (m_verticalElements == null) { m_verticalElements = new List<VerticalAlignmentPIElement>(); } return m_verticalElements; }
            set { m_verticalElements = value; }
        }

        public int AlignmentType
        {
            get { return m_iAlignmentType; }
            set { m_iAlignmentType = value; }
        }
    }
}
