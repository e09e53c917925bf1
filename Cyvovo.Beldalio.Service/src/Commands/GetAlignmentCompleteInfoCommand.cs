/*
 * Carries a task-scoped request for alignment information and a result describing an alignment:
 * its object ID, reflink ID, name, horizontal elements, vertical elements, vertical PI elements
 * and alignment type. The command itself encodes only the base header and the task GUID as text,
 * followed by the result, and Decode reads the same order back. The result nests each element
 * type's own Encode and Decode inside counted lists, so its layout depends on those element types.
 */
using System;
using System.Collections.Generic;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// gets the complete information for all alignments with provided links and directions
    /// </summary>
    public class GetAlignmentCompleteInfoCommand
        : BeldalioCommandBase
         
    {
        #region public 

        public Guid TaskGUID { get; set; }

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
                return CommandIds.GET_ALIGNMENT_COMPLETE_INFO;
            }
        }

     

        public override void Decode(Streaming.BinaryStream stream)
        {
            base.Decode(stream);
            String guid;
            stream.Read(out guid);
            // new Guid(string) throws FormatException on malformed text, so the result is not
            // decoded in that case.
            TaskGUID = new Guid(guid);
            m_result.Decode(stream);
        }

        public override void Encode(Streaming.BinaryStream stream)
        {
            base.Encode(stream);
            stream.Write(TaskGUID.ToString());
            m_result.Encode(stream);
        }

        public override void Invoke(ICommandInvokerStrategy invokerStrategy)
        {
            invokerStrategy.Invoke(this);
        }
        #endregion
        #region private
        private readonly GetAlignmentCompleteInfoCommandResult m_result = new GetAlignmentCompleteInfoCommandResult(); // must be instantiated per command to ensure no direty reads        

        #endregion
    }

    /// <summary>
    /// Serialized as Int32 error code, string ObjectId, Int32 RefLinkId, string Name, the three
    /// counted element lists, then the Int32 AlignmentType.
    /// </summary>
    public class GetAlignmentCompleteInfoCommandResult : ICommandResult
    {
        public GetAlignmentCompleteInfoCommandResult()
        {
            ErrorCode = -100; // we are error propagating any errors other than CommandResult.ERROR_NONE
        }

        public void Decode(BinaryStream stream)
        {
            int tempInt;
            stream.Read(out tempInt);
            ErrorCode = tempInt;
            string tempString;
            stream.Read(out tempString);
            ObjectId = tempString;
            // RefLinkId is read as an Int32, while ObjectId just before it is a string.
            stream.Read(out tempInt);

            RefLinkId = tempInt;
            stream.Read(out tempString);
            Name = tempString;


            // Each list is cleared and refilled; Decode relies on the lists being non-null, which
            // their initializers provide.
            Horizontal.Clear();
            int horicount;
            stream.Read(out horicount);
            for (int i = 0; i < horicount; i++)
            {
                // A new element per entry, filled by that element type's own Decode.
                HorizontalAlignmentElement el = new HorizontalAlignmentElement();
                el.Decode(stream);
                this.Horizontal.Add(el);
            }

            Vertical.Clear();
            int vertzcount;
            stream.Read(out vertzcount);
            for (int i = 0; i < vertzcount; i++)
            {
                VerticalAlignmentElement el = new VerticalAlignmentElement();
                el.Decode(stream);
                this.Vertical.Add(el);
            }

            VerticalPI.Clear();
            int vertZPIcount;
            stream.Read(out vertZPIcount);
            for (int i = 0; i < vertZPIcount; i++)
            {
                VerticalAlignmentPIElement el = new VerticalAlignmentPIElement();
                el.Decode(stream);
                this.VerticalPI.Add(el);
            }

            // AlignmentType comes after all three lists and has to stay last to match Encode.
            stream.Read(out tempInt);
            this.AlignmentType = tempInt;
        }

        public void Encode(BinaryStream stream)
        {
            stream.Write(ErrorCode);
            // ObjectId and Name default to empty strings, so a fresh result writes empty text for
            // them.
            stream.Write(ObjectId);
            stream.Write(RefLinkId);
            stream.Write(Name);
            // A null list is written as count 0, so the reader gets an empty list; the vertical
            // and PI lists below are handled the same way.
            if (this.Horizontal == null)
            {
                stream.Write(0);
            }
            else
            {
                stream.Write(this.Horizontal.Count);
                foreach (HorizontalAlignmentElement el in this.Horizontal)
                {
                    el.Encode(stream);
                }
            }

            if (this.Vertical == null)
            {
                stream.Write(0);
            }
            else
            {
                stream.Write(this.Vertical.Count);
                foreach (VerticalAlignmentElement el in this.Vertical)
                {
                    el.Encode(stream);
                }
            }

            if (this.VerticalPI == null)
            {
                stream.Write(0);
            }
            else
            {
                stream.Write(this.VerticalPI.Count);
                foreach (VerticalAlignmentPIElement el in this.VerticalPI)
                {
                    el.Encode(stream);
                }
            }

            stream.Write(this.AlignmentType);
        }

        public int ErrorCode
        {
            get;
            set;
        }  public int RefLinkId
        {
            get;
            set;
        }

        public int AlignmentType { get; set; } // represents the placment of vertical alignment on the centerline

        public String ObjectId { get; set; } = "";
        public String Name { get; set; } = "";
        public List<HorizontalAlignmentElement> Horizontal { get; set; } = new List<HorizontalAlignmentElement>();
        public List<VerticalAlignmentElement> Vertical { get; set; } = new List<VerticalAlignmentElement>();
        public List<VerticalAlignmentPIElement> VerticalPI { get; set; } = new List<VerticalAlignmentPIElement>();
    }
}
