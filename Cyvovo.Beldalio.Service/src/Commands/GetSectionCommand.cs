/*
 * Describes a section computation request: a baseline of horizontal alignment elements, a station
 * range and step, left and right widths, an offset, three enum settings, a list of cutting
 * sections, a task GUID and an illustration flag. The result follows these on the wire. Encode and
 * Decode handle the same fields in the same order, sending enums as uint and the GUID as text. The
 * result object is fixed at construction, and a derived command can supply its own result subtype
 * through the protected constructor.
 */
using System;
using System.Collections.Generic;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    public class GetSectionCommand : BeldalioCommandBase
    {
        #region enums

        public enum OperatingMethod : uint
        {
            // A - Across
            ALongBaseLine = 0,
            /// <summary>
            /// Gets the value 1 implicitly, and Encode sends this underlying value.
            /// </summary>
            ACrossBaseLine
        };

        /// <summary>
        /// With the implicit values 0, 1 and 2, the two non-zero members are distinct bits, so both
        /// can be OR-ed into 3 and still round-trip through the uint cast.
        /// </summary>
        [FlagsAttribute]
        public enum ComposedSection : uint
        {
            NoComposedSection = 0,
            SumOfTerrain,
            SumOfTerrainAndStringModel
        };

        public enum ComputationMode : uint
        {
            SingleComputation = 0, // exactly like before (one call => one Section object returned from ServiceServer)
            /// <summary>
            /// FirstComputation and LastComputation implicitly take 1 and 2.
            /// </summary>
            FirstComputation,
            LastComputation
        };
       
        #endregion

        #region Input

        public List<HorizontalAlignmentElement> BaseLine
        {
            get 
            {
                // Created on first read so that Encode and Decode never see a null baseline;
                // setting null just resets it to empty on the next access.
                if (m_baseLine == null)
                    m_baseLine = new List<HorizontalAlignmentElement>();
                return m_baseLine;
            }
            set { m_baseLine = value; }
        }

        public double FromStation
        {
            get { return m_fromStation; }
            set { m_fromStation = value; }
        }

        public double ToStation
        {
            get { return m_toStation; }
            set { m_toStation = value; }
        }

        public double Step
        {
            get { return m_step; }
            set { m_step = value; }
        }

        public double LeftSectionWidth
        {
            get { return m_leftSectionWidth; }
            set { m_leftSectionWidth = value; }
        }

        public double RightSectionWidth
        {
            get { return m_rightSectionWidth; }
            set { m_rightSectionWidth = value; }
        }

        public ComposedSection ComposedSectionFlags
        {
            get { return m_composedSectionFlag; }
            set { m_composedSectionFlag = value; }
        }

        public OperatingMethod Method
        {
            get { return m_method; }
            set { m_method = value; }
        }
        public List<CuttingSection> CuttingSectionList
        {
            get 
            {
                // Uses the same lazy creation as BaseLine.
                if (m_sections == null)
                    m_sections = new List<CuttingSection>();
                return m_sections; 
            }
            set { m_sections = value; }
        }
        public Guid TaskGUID
        {
            get { return m_taskGuid; }
            set { m_taskGuid = value; }
        }

        public int Offset
        {
            get { return m_offset; }
            set { m_offset = value; }
        }

        public ComputationMode SectionComputationMode
        {
            get { return m_computationMode; }
            set { m_computationMode = value; }
        }

        public bool IgnoreIllustrationObjects
        {
            get { return m_ignoreIllustrationObjects; }
            set { m_ignoreIllustrationObjects = value; }
        }
        #endregion

        #region Private Fields

        private List<HorizontalAlignmentElement> m_baseLine;
        private double m_fromStation;
        private double m_toStation;
        private double m_step = 0.5; //command default (TD default = 1.0)
        private double m_leftSectionWidth = 10.0;
        private double m_rightSectionWidth = 10.0;
        private List<CuttingSection> m_sections;
        /// <summary>
        /// Defaults to the across method unless it is set or decoded.
        /// </summary>
        private OperatingMethod m_method = OperatingMethod.ACrossBaseLine;
        private ComposedSection m_composedSectionFlag = ComposedSection.NoComposedSection;
        /// <summary>
        /// Zero until set; Encode writes it right after the two widths.
        /// </summary>
        private int m_offset;
        private ComputationMode m_computationMode = ComputationMode.SingleComputation;
        private Guid m_taskGuid = Guid.Empty;

        /// <summary>
        /// Readonly, so Decode fills this instance instead of replacing it.
        /// </summary>
        private readonly GetSectionCommandResult m_result;

        private bool m_ignoreIllustrationObjects = false;

        #endregion

        /// <summary>
        /// Each plain command gets its own fresh result.
        /// </summary>
        public GetSectionCommand() : this(new GetSectionCommandResult())
        {
        }

        /// <summary>
        /// Lets a command of the same form carry a result of its own type.
        /// </summary>
        protected GetSectionCommand(GetSectionCommandResult result)
        {
            // Must be non-null, since Encode and Decode call it without a check.
            m_result = result;
        }

        public override void Invoke(ICommandInvokerStrategy invokerStrategy)
        {
            invokerStrategy.Invoke(this);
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
            get { return CommandIds.GET_SECTION; }
        }

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);

            // The count prefix tells Decode how many elements to read; with an empty baseline only
            // 0 is written.
            stream.Write(BaseLine.Count);
            foreach (HorizontalAlignmentElement haElem in BaseLine)
            {
                haElem.Encode(stream);
            }
            stream.Write(FromStation);
            stream.Write(ToStation);
            stream.Write(Step);
            stream.Write(LeftSectionWidth);
            stream.Write(RightSectionWidth);
            stream.Write(m_offset);
            // Enums go out as their uint values. Decode casts them back without a range check, so
            // an unknown number such as 7 becomes an undefined enum value rather than an error.
            stream.Write((uint)Method);
            stream.Write((uint)ComposedSectionFlags);
            stream.Write((uint)m_computationMode);

            stream.Write(CuttingSectionList.Count);
            foreach (CuttingSection cs in CuttingSectionList)
                cs.Encode(stream);
            // Written as hyphenated text and parsed back in Decode.
            stream.Write(m_taskGuid.ToString());

            stream.Write(m_ignoreIllustrationObjects);
            
            // The result comes after every input, so Decode reads it last.
            m_result.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);

            int numOfElements;
            stream.Read(out numOfElements);
            // Going through the property creates the list if it is null and clears leftovers from
            // a reused command.
            BaseLine.Clear();
            for (int i = 0; i < numOfElements; i++)
            {
                HorizontalAlignmentElement haElem = new HorizontalAlignmentElement();
                haElem.Decode(stream);
                BaseLine.Add(haElem);
            }

            stream.Read(out m_fromStation);
            stream.Read(out m_toStation);

            stream.Read(out m_step);
            stream.Read(out m_leftSectionWidth);
            stream.Read(out m_rightSectionWidth);
            // The offset is read here, between the widths and the enums, to match Encode.
            stream.Read(out m_offset);

            uint tempMethod;
            stream.Read(out tempMethod);
            m_method = (OperatingMethod)tempMethod;

            uint tempComposedSectionFlag;
            stream.Read(out tempComposedSectionFlag);
            this.m_composedSectionFlag = (ComposedSection)tempComposedSectionFlag;

            uint tempComputationMethod;
            stream.Read(out tempComputationMethod);
            m_computationMode = (ComputationMode)tempComputationMethod;

            int numOfSections;
            stream.Read(out numOfSections);
            CuttingSectionList.Clear();
            for (int i = 0; i < numOfSections; i++)
            {
                CuttingSection cs = new CuttingSection();
                cs.Decode(stream);
                CuttingSectionList.Add(cs);
            }
            string tmpGuidString;
            stream.Read(out tmpGuidString);
            // Throws FormatException on malformed text, before the flag and the result are read.
            this.m_taskGuid = new Guid(tmpGuidString);
            stream.Read(out m_ignoreIllustrationObjects);
            
            // Decoded into the existing result, which may be a subtype passed to the protected
            // constructor.
            m_result.Decode(stream);
        }
    }
}
