/*
 * Computes quantities for the features of a task's query and carries the reply in the same object.
 * The request holds the header, Mode, the task GUID text, the query name and a location query. The
 * reply holds the error code and one quantity value per feature. Encode and Decode walk these
 * fields in one fixed order, and the location query is present whatever Mode says.
 */
using System;
using System.Collections.Generic;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// Computes the quantities of the features of a task's query, in total or clipped by a location,
    /// as Mode selects. Wire order: header, Mode, task GUID string, QueryName, Location, then the
    /// result.
    /// </summary>
    public class TaskQuantitiesCommand : BeldalioCommandBase
    {
        /// <summary>
        /// Values for Mode, uint like the property they are compared with.
        /// </summary>
        public const uint MODE_TOTAL = 0;
        public const uint MODE_CLIPPED = 1;

        private readonly TaskQuantitiesCommandResult m_result = new TaskQuantitiesCommandResult();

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
            get { return CommandIds.TASK_QUANTITIES; }
        }

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            stream.Write(Mode);
            stream.Write(TaskGUID.ToString());
            stream.Write(QueryName);
            // Only the location query's encoded length separates QueryName from the result, so
            // LocationQuery's Encode and Decode must agree.
            Location.Encode(stream);
            m_result.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            stream.Read(out uint mode);
            Mode = mode;
            stream.Read(out string taskGUIDText);
            // new Guid(string) throws FormatException on malformed text. Nothing after this point,
            // including the result, is decoded then.
            TaskGUID = new Guid(taskGUIDText);
            stream.Read(out string queryName);
            QueryName = queryName;
            // A new LocationQuery replaces the old one, so a reused command does not keep fields
            // from a previous decode.
            Location = new LocationQuery();
            Location.Decode(stream);
            m_result.Decode(stream);
        }

        public uint Mode { get; set; }
        public Guid TaskGUID { get; set; }
        public string QueryName { get; set; }
        public LocationQuery Location { get; set; } = new LocationQuery();
    }

    /// <summary>
    /// One quantity value per feature, after the error code.
    /// </summary>
    public class TaskQuantitiesCommandResult : ICommandResult
    {
        public void Encode(BinaryStream stream)
        {
            stream.Write(ErrorCode);
            stream.WriteList(Quantities);
        }

        public void Decode(BinaryStream stream)
        {
            stream.Read(out int errorCode);
            ErrorCode = errorCode;
            // The list is reassigned from ReadList, not appended to, so quantities from an earlier
            // reply do not remain.
            Quantities = stream.ReadList<QuantityValue>();
        }

        /// <summary>
        /// Starts as ERROR so an unfilled result reads as a failure.
        /// </summary>
        public int ErrorCode { get; set; } = (int)ErrorCodes.ERROR;
        public List<QuantityValue> Quantities { get; set; } = new List<QuantityValue>();
    }
}
