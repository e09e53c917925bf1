/*
 * Carries a request identified by a GUID string and a task GUID, together with a result that maps
 * Int32 keys to triples of Int64 values in ConversionSet. Encode writes the base header, GUID as
 * given, TaskGUID as text, then the result, and Decode reads the same order back. The result
 * stores each map entry as its key followed by its three longs.
 */
using Cyvovo.Beldalio.Service.Streaming;

using System;
using System.Collections.Generic;

namespace Cyvovo.Beldalio.Service.Commands
{
    public class CopyTempQuadriCommand
        : BeldalioCommandBase
    {

        public override void Invoke(ICommandInvokerStrategy invokerStrategy)
        {
            invokerStrategy.Invoke(this);
        }

        private CopyTempQuadriCommandResult m_result = new CopyTempQuadriCommandResult();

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
                return CommandIds.COPY_TEMP_QUADRI;
            }
        }



        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            // GUID is a plain string written unchanged, while TaskGUID is converted to text here
            // and parsed back with new Guid(string) in Decode, which throws FormatException on
            // malformed text.
            stream.Write(GUID);
            stream.Write(TaskGUID.ToString());
            m_result.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            string tempString;
            stream.Read(out tempString);
            GUID = tempString;

            stream.Read(out tempString);
            TaskGUID = new Guid(tempString);

            m_result.Decode(stream);
        }

        public String GUID
        {
            get;
            set;
        }

        /// <summary>
        /// Guid of the original Task containing the original NDI.Interaction.Task used by all Adapter "objects".
        /// This task instance is disposed after every command. The task must therefore refetch the objects it needs when going through each command.
        /// </summary>
        public Guid TaskGUID
        {
            get;
            set;
        }
    }

    public class CopyTempQuadriCommandResult
        : ICommandResult
    {

        public CopyTempQuadriCommandResult()
        {
            ErrorCode = 0; // we are error propagating any errors other than CommandResult.ERROR_NONE
            // Starts empty, so an untouched result encodes as its error code and a count of 0.
            ConversionSet = new Dictionary<int, Tuple<long, long, long>>();
        }

        public void Encode(BinaryStream stream)
        {
            stream.Write(ErrorCode);

            stream.Write(ConversionSet.Count);
            // Entries go out in the dictionary's enumeration order; Decode rebuilds the map by
            // key, so that order does not matter to it.
            foreach (var item in ConversionSet)
            {
                stream.Write(item.Key);
                stream.Write(item.Value.Item1);
                stream.Write(item.Value.Item2);
                stream.Write(item.Value.Item3);
            }
        }

        public void Decode(BinaryStream stream)
        {
            int tempInt;
            stream.Read(out tempInt);
            ErrorCode = tempInt;

            ConversionSet.Clear();

            int count;
            stream.Read(out count);
            for (int i = 0; i < count; i++)
            {
                stream.Read(out tempInt);
                long l1;
                long l2;
                long l3;

                stream.Read(out l1);
                stream.Read(out l2);
                stream.Read(out l3);

                // Dictionary.Add throws ArgumentException if a key appears twice in the stream,
                // stopping the decode part way; clearing beforehand keeps keys from an earlier
                // decode from colliding.
                ConversionSet.Add(tempInt, Tuple.Create(l1, l2, l3));
            }
        }

        public int ErrorCode
        {
            get;
            set;
        }

        public Dictionary<int, Tuple<long, long, long>> ConversionSet
        {
            get;
            set;
        }
    }
}
