/*
 * Describes a contour-line request as an object id and an elevation range with a step. It carries
 * its GetContourLinesCommandResult in the same message, so one Encode/Decode pair moves both the
 * request fields and the reply.
 */
using System.Linq;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// Calculate contour lines from CSV, TIN or DTM object.
    /// </summary>
    public class GetContourLinesCommand : BeldalioCommandBase
    {
        #region Constructor

        public GetContourLinesCommand()
        {
        }
        #endregion // Constructor

        #region BeldalioCommandBase abstract members

        public override void Encode(BinaryStream stream)
        {
            // Whatever the base class writes comes first, then the command's own fields, then the
            // embedded result. Decode reads them back in that same order.
            base.Encode(stream);

            stream.Write(this.ObjectId);
            stream.Write(this.StartElevation);
            stream.Write(this.EndElevation);
            stream.Write(this.Interval);
            m_result.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);

            string objId;
            stream.Read(out objId);
            this.ObjectId = objId;

            // One local is reused for all three doubles, so only the read order StartElevation,
            // EndElevation, Interval puts each value into the right property.
            double h;
            stream.Read(out h);
            this.StartElevation = h;
            stream.Read(out h);
            this.EndElevation = h;
            stream.Read(out h);
            this.Interval = h;
            m_result.Decode(stream);
        }

        public override void Invoke(ICommandInvokerStrategy invokerStrategy)
        {
            invokerStrategy.Invoke(this);
        }

        /// <summary>
        /// Gets the command result. That is the final result of our
        /// command.
        /// </summary>
        public override ICommandResult Result
        {
            get { return m_result; }
        }

        public override CommandIds CommandId
        {
            get { return CommandIds.GET_CONTOURLINES; }
        }

        #endregion // BeldalioCommandBase abstract members

        #region Class-specific public members
        
        public string ObjectId { get; set; }

        public double StartElevation { get; set; }

        public double EndElevation { get; set; }

        public double Interval { get; set; }
        #endregion // Class-specific public members

        #region Private members

        /// <summary>
        /// Created once per command and returned by Result. Decode fills this same instance, so a
        /// reference taken from Result sees the decoded values.
        /// </summary>
        private GetContourLinesCommandResult m_result = new GetContourLinesCommandResult();

        #endregion // Private members

    } // GetContourLinesCommand
}
