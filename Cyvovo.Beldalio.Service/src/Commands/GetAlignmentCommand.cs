/*
 * Requests the elements of one alignment task, using two flags to choose the horizontal and
 * vertical parts, and carries back the name, type and element lists. Encode and Decode use the
 * same order: header, GUID text, the two flags, then the result. Decode fills the single result
 * object that Result returns.
 */
using System;
using System.Collections.Generic;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// Reads the horizontal and vertical PI elements of an alignment task. Wire order: header, task
    /// GUID string, IsHorizontal, IsVertical, then the result.
    /// </summary>
    public class GetAlignmentCommand : BeldalioCommandBase
    {
        private readonly GetAlignmentCommandResult m_result = new GetAlignmentCommandResult();

        public override void Invoke(ICommandInvokerStrategy invokerStrategy)
        {
            invokerStrategy.Invoke(this);
        }

        public override ICommandResult Result
        {
            get { return m_result; }
        }

        public override CommandIds CommandId
        {
            get { return CommandIds.GET_ALIGNMENT; }
        }

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            stream.Write(AlignmentTaskGUID.ToString());
            stream.Write(IsHorizontal);
            stream.Write(IsVertical);
            m_result.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            // The locals guid and flag are reused for each read, so each value must be copied to
            // its property before the next Read overwrites it.
            string guid;
            bool flag;
            stream.Read(out guid);
            AlignmentTaskGUID = new Guid(guid);
            stream.Read(out flag);
            IsHorizontal = flag;
            stream.Read(out flag);
            IsVertical = flag;
            m_result.Decode(stream);
        }

        public Guid AlignmentTaskGUID { get; set; }
        public bool IsHorizontal { get; set; }
        public bool IsVertical { get; set; }
    }

    /// <summary>
    /// The alignment's name, type and elements, after the error code. Success is 1.
    /// </summary>
    public class GetAlignmentCommandResult : ICommandResult
    {
        public void Encode(BinaryStream stream)
        {
            stream.Write(ErrorCode);
            stream.Write(AlignmentName);
            stream.Write(AlignmentType);
            // Both lists are written whatever the request flags were; a part that was not asked
            // for goes out as whatever list the result holds, empty by default.
            stream.WriteList(HorizontalElements);
            stream.WriteList(VerticalElements);
        }

        public void Decode(BinaryStream stream)
        {
            int value;
            string name;
            stream.Read(out value);
            ErrorCode = value;
            stream.Read(out name);
            AlignmentName = name;
            stream.Read(out value);
            AlignmentType = value;
            HorizontalElements = stream.ReadList<HorizontalAlignmentElement>();
            // Vertical elements decode as VerticalAlignmentPIElement, a different type from the
            // VerticalAlignmentElement list used when creating an alignment.
            VerticalElements = stream.ReadList<VerticalAlignmentPIElement>();
        }

        /// <summary>
        /// Defaults to COMMAND_RESULT_DEFAULT_VALUE (-100), which is neither ERROR (-1) nor the
        /// success value 1, so a result that was never filled can be told apart.
        /// </summary>
        public int ErrorCode { get; set; } = (int)ErrorCodes.COMMAND_RESULT_DEFAULT_VALUE;
        public string AlignmentName { get; set; }
        public int AlignmentType { get; set; }
        public List<HorizontalAlignmentElement> HorizontalElements { get; set; } = new List<HorizontalAlignmentElement>();
        public List<VerticalAlignmentPIElement> VerticalElements { get; set; } = new List<VerticalAlignmentPIElement>();
    }
}
