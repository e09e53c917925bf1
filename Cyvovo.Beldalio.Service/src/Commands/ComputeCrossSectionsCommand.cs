/*
 * Carries a request to compute cross sections for a set of objects at given stations, bounded by
 * left and right offsets and forward and backward depths, plus a result holding the computed
 * section data; both travel in one BinaryStream message. Encode writes the base header, the task
 * GUID as text, the four doubles, the counted object IDs and stations, then the result, and Decode
 * reads the same sequence back. The result serializes each section through
 * GetLongAndCrossSectionsData's own Encode and Decode, so that layout is nested inside this
 * message.
 */
using System.Collections.Generic;
using Cyvovo.Beldalio.Service.Geometry;
using Cyvovo.Beldalio.Service.SystemFunctions;
using System;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// Computes and Stores the temporary cross sections between the two individual stations
    /// The Cross sections are stored in a task with a GUID
    /// </summary>
    /// <param name="stream"></param>
    public class ComputeCrossSectionsCommand
        : BeldalioCommandBase
    {
        ComputeCrossSectionsCommandResult m_result;
        public ComputeCrossSectionsCommand()
        {
            m_result = new ComputeCrossSectionsCommandResult();
            // TaskGUID stays Guid.Empty until a caller assigns one; Encode writes whatever value
            // is set at the time.
            TaskGUID = Guid.Empty;
            ObjectIds = new List<string>();
            Stations = new List<Double>();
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
            get
            {
                return CommandIds.COMPUTE_CROSSSECTIONS;
            }
        }

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            stream.Write(TaskGUID.ToString());
            // The four doubles must stay in this order, because Decode assigns them by position to
            // LeftOffset, RightOffset, ForwardDepth and BackwardDepth.
            stream.Write(LeftOffset);
            stream.Write(RightOffset);
            stream.Write(ForwardDepth);
            stream.Write(BackwardDepth);
            stream.Write(ObjectIds.Count);
            foreach (string s in ObjectIds) stream.Write(s);
            // The two counts are independent: three objects and five stations encode as 3, three
            // strings, 5, five doubles.
            stream.Write(Stations.Count);
            foreach (double d in Stations) stream.Write(d);
            m_result.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            string temp;
            double tempDouble;
            stream.Read(out temp);
            // new Guid(string) throws FormatException on malformed text, aborting Decode before
            // the offsets are read.
            TaskGUID = new Guid(temp);
            stream.Read(out tempDouble);
            LeftOffset = tempDouble;
            stream.Read(out tempDouble);
            RightOffset = tempDouble;
            stream.Read(out tempDouble);
            ForwardDepth = tempDouble;
            stream.Read(out tempDouble);
            BackwardDepth = tempDouble;
            // Clearing before each loop keeps a reused command from accumulating IDs or stations
            // across decodes.
            ObjectIds.Clear();
            int tempInt;
            stream.Read(out tempInt);
            for (int i = 0; i < tempInt; i++)
            {
                stream.Read(out temp);
                ObjectIds.Add(temp);
            }
            Stations.Clear();
            stream.Read(out tempInt);
            for (int i = 0; i < tempInt; i++)
            {
                stream.Read(out tempDouble);
                Stations.Add(tempDouble);
            }
            // The result is decoded in place after the stations, matching where Encode appended
            // it.
            m_result.Decode(stream);
        }

        /// <summary>
        /// Task GUID for reference to the computed cross sections
        /// </summary>
        public Guid TaskGUID
        {
            get;
            set;
        }

        public double LeftOffset
        {
            get;
            set;
        }

        public double RightOffset
        {
            get;
            set;
        }

        public double ForwardDepth
        {
            get;
            set;
        }

        public double BackwardDepth
        {
            get;
            set;
        }

        public List<string> ObjectIds
        {
            get;
            set;
        }

        public List<double> Stations
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Result holding an error code and a counted list of section data elements, written as the
    /// code, the count, then each element.
    /// </summary>
    public class ComputeCrossSectionsCommandResult
           : ICommandResult
    {

        public ComputeCrossSectionsCommandResult()
        {
            ErrorCode = -100; // we are error propagating any errors other than CommandResult.ERROR_NONE
            SectionData = new List<GetLongAndCrossSectionsData>();
        }

        public void Encode(BinaryStream stream)
        {
            stream.Write(ErrorCode);

            stream.Write(SectionData.Count);
            foreach (GetLongAndCrossSectionsData el in SectionData)
            {
                el.Encode(stream);
            }
        }

        public void Decode(BinaryStream stream)
        {
            int tempInt;
            stream.Read(out tempInt);
            ErrorCode = tempInt;
            SectionData.Clear();
            stream.Read(out tempInt);
            GetLongAndCrossSectionsData el;
            // A fresh element is created per entry, so each list item is a separate object filled
            // by its own Decode.
            for (int i = 0; i < tempInt; i++)
            {
                el = new GetLongAndCrossSectionsData();
                el.Decode(stream);
                SectionData.Add(el);
            }
        }

        public int ErrorCode
        {
            get;
            set;
        }

        public List<GetLongAndCrossSectionsData> SectionData
        {
            get;
            set;
        }

    }
}
