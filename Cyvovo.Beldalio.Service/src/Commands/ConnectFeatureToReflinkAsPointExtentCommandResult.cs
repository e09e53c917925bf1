/*
 * Result of the point-extent reflink connection: an Int32 error code followed by a counted list of
 * Int32 feature IDs, written and read in that order.
 */
using Cyvovo.Beldalio.Service.Streaming;
using System;
using System.Collections.Generic;

namespace Cyvovo.Beldalio.Service.Commands
{
    public class ConnectFeatureToReflinkAsPointExtentCommandResult
        : ICommandResult
    {
        public ConnectFeatureToReflinkAsPointExtentCommandResult()
        {
            // ErrorCode starts at 0 and the list empty, so an untouched result encodes as code 0
            // and count 0.
            ErrorCode = 0;
            FeatureIds = new List<Int32>();
        }

        public void Decode(BinaryStream stream)
        {
            Int32 tempInt;
            stream.Read(out tempInt);
            ErrorCode = tempInt;

            // Cleared first so decoding into a reused result replaces the IDs instead of appending
            // to them.
            FeatureIds.Clear();

            Int32 count;
            stream.Read(out count);
            for (int i = 0; i < count; i++)
            {
                stream.Read(out tempInt);
                FeatureIds.Add(tempInt);
            }
        }

        public void Encode(BinaryStream stream)
        {
            stream.Write(ErrorCode);
            stream.Write(FeatureIds.Count);
            foreach (int i in FeatureIds) stream.Write(i);
        }

        public int ErrorCode
        {
            get;
            set;
        }

        public List<Int32> FeatureIds
        {
            get;
            set;
        }
    }
}
