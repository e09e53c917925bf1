/*
 * Sends a line string with an alignment reference, a tolerance and an inline alignment geometry,
 * and receives stations for its vertices. Encode and Decode walk the same sequence, with the
 * result written and read last, so the request and its reply share one stream layout. The fields
 * must stay in this order on both sides.
 */
using System;
using System.Collections.Generic;
using Cyvovo.Beldalio.Service.Geometry;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// Computes the station of each vertex of a line string along an alignment: the task's own, or the
    /// described geometry when the task GUID is empty. Wire order: header, task GUID string,
    /// AlignmentGeometry, Tolerance, LineString, then the result.
    /// </summary>
    public class ComputeStationNumbersCommand : BeldalioCommandBase
    {
        private readonly ComputeStationNumbersCommandResult m_result = new ComputeStationNumbersCommandResult();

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
            get { return CommandIds.COMPUTE_STATION_NUMBERS; }
        }

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            stream.Write(AlignmentTaskGUID.ToString());
            // The geometry is written whether or not a task GUID is given, so a reader can always
            // expect it at this position.
            AlignmentGeometry.Encode(stream);
            stream.Write(Tolerance);
            Geometry.Geometry.SaveToStream(stream, LineString);
            m_result.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            stream.Read(out string alignmentTaskGUIDText);
            AlignmentTaskGUID = new Guid(alignmentTaskGUIDText);
            // A fresh description replaces whatever the property held, so decoding never merges
            // into earlier elements.
            AlignmentGeometry = new AlignmentGeometryDescription();
            AlignmentGeometry.Decode(stream);
            stream.Read(out double tolerance);
            Tolerance = tolerance;
            // The explicit cast throws if the stream holds another geometry type.
            LineString = (NDAPI_LineString)Geometry.Geometry.CreateFromStream(stream);
            m_result.Decode(stream);
        }

        public Guid AlignmentTaskGUID { get; set; }
        public AlignmentGeometryDescription AlignmentGeometry { get; set; } = new AlignmentGeometryDescription();
        public double Tolerance { get; set; }
        public NDAPI_LineString LineString { get; set; } = null;
    }

    /// <summary>
    /// Each station with its point, after the error code.
    /// </summary>
    public class ComputeStationNumbersCommandResult : ICommandResult
    {
        public void Encode(BinaryStream stream)
        {
            stream.Write(ErrorCode);
            stream.Write(Stations.Count);
            // Count first, then per entry the station as a double followed by its point. Write
            // returns the stream, which lets the point encode right after its station. Decode
            // reads the same layout back through ReadList.
            foreach (KeyValuePair<double, Point> station in Stations)
                station.Value.Encode(stream.Write(station.Key));
        }

        public void Decode(BinaryStream stream)
        {
            stream.Read(out int errorCode);
            ErrorCode = errorCode;
            Stations = stream.ReadList(s => { s.Read(out double station); Point p = new Point(); p.Decode(s); return new KeyValuePair<double, Point>(station, p); });
        }

        public int ErrorCode { get; set; } = (int)ErrorCodes.ERROR;
        /// <summary>
        /// A list of pairs rather than a dictionary, so entries keep their order and two vertices
        /// at the same station are both kept.
        /// </summary>
        public List<KeyValuePair<double, Point>> Stations { get; set; } = new List<KeyValuePair<double, Point>>();
    }
}
