/*
 * Carries an alignment identified by a task Guid and name, with horizontal elements, vertical
 * elements and vertical PI elements, plus a PI flag, an update mode and an alignment type. Encode
 * writes the base part, the Guid as a string, the name, and each list as a count followed by its
 * elements. It then writes the flag, the mode, an empty string, the type, and finally the result.
 * Decode reads back that same sequence and replaces the lists' contents. The constructor sets
 * every list to empty so Decode can clear and fill them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    public class UpdateReferencedAlignmentCommand : BeldalioCommandBase
    {
        #region Fields
        private readonly UpdateReferencedAlignmentCommandResult m_result;
        #endregion
        public UpdateReferencedAlignmentCommand()
        {
            m_result = new UpdateReferencedAlignmentCommandResult();
            Horizontal = new List<HorizontalAlignmentElement>();
            Vertical = new List<VerticalAlignmentElement>();
            VerticalPI = new List<VerticalAlignmentPIElement>();
            UseVerticalPI = false;
            TaskName = "";
            // AlignmentType starts at 1, while UpdateMode keeps the int default 0 and
            // AlignmentTaskGUID starts as Guid.Empty.
            AlignmentType = 1;
        }

        #region API/SPI
        public Guid AlignmentTaskGUID { get; set; } = Guid.Empty;
        public string TaskName
        { 
            get;
            set;
        }

        public List<HorizontalAlignmentElement> Horizontal
        { 
            get;
            set;
        }

        public List<VerticalAlignmentElement> Vertical
        { 
            get;
            set;
        }

        public List<VerticalAlignmentPIElement> VerticalPI
        { 
            get;
            set;
        }

        public bool UseVerticalPI
        { 
            get;
            set;
        }

        public int UpdateMode
        { 
            get;
            set;
        }

        public int AlignmentType
        {
            get;
            set;
        }

        public override ICommandResult Result => m_result;
        public override CommandIds CommandId => CommandIds.UPDATE_REFERENCED_ALIGNMENT;

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            string guid;
            stream.Read(out guid);
            // The Guid travels as the string from Guid.ToString; new Guid throws FormatException
            // if the string cannot be parsed.
            AlignmentTaskGUID = new Guid(guid);

            string name;
            stream.Read(out name);
            TaskName = name;

            // Each list is cleared and refilled with new elements that decode themselves, so the
            // elements read here replace anything held before; a non-positive count leaves the
            // list empty.
            Horizontal.Clear();
            int n;
            stream.Read(out n);
            for (int i=0; i<n; i++)
            {
                var HE = new HorizontalAlignmentElement();
                HE.Decode(stream);
                Horizontal.Add(HE);
            }

            Vertical.Clear();
            int n1;
            stream.Read(out n1);
            for (int i=0; i<n1; i++)
            {
                var VE = new VerticalAlignmentElement();
                VE.Decode(stream);
                Vertical.Add(VE);
            }

            VerticalPI.Clear();
            int n2;
            stream.Read(out n2);
            for (int i=0; i<n2; i++)
            {
                var VE = new VerticalAlignmentPIElement();
                VE.Decode(stream);
                VerticalPI.Add(VE);
            }

            bool b;
            stream.Read(out b);
            UseVerticalPI = b;

            int updateMode;
            stream.Read(out updateMode);
            UpdateMode = updateMode;

            // This string is read and discarded; Encode writes it empty.
            stream.Read(out name);

            int alignmentType;
            stream.Read(out alignmentType);
            AlignmentType = alignmentType;

            m_result.Decode(stream);
        }

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);

            // Written as text rather than raw Guid bytes, to match the string that Decode reads
            // and parses.
            stream.Write(AlignmentTaskGUID.ToString());
            stream.Write(TaskName);

            stream.Write(Horizontal.Count);
            foreach (var alignment in Horizontal)
                alignment.Encode(stream);

            // A null Vertical or VerticalPI list is sent as count 0, so Decode on the other side
            // produces an empty list for it.
            if (Vertical == null)
            {
                stream.Write(0);
            }
            else
            {
                stream.Write(Vertical.Count);
                foreach (var alignment in Vertical)
                    alignment.Encode(stream);
            }
            
            if (VerticalPI == null)
            {
                stream.Write(0);
            }
            else
            {
                stream.Write(VerticalPI.Count);
                foreach (var alignment in VerticalPI)
                    alignment.Encode(stream);
            }

            stream.Write(UseVerticalPI);
            stream.Write(UpdateMode);
            // Fills the slot that Decode reads before AlignmentType; removing it would shift
            // AlignmentType and the result out of step.
            stream.Write(string.Empty);
            stream.Write(AlignmentType);
            m_result.Encode(stream);
        }

        public override void Invoke(ICommandInvokerStrategy invokerStrategy)
        {
            invokerStrategy.Invoke(this);
        }
        #endregion
    }
}
