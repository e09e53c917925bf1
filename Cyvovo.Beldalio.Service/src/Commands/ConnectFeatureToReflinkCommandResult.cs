/*
 * Result of the reflink connection command, carrying an Int32 error code and a list of Int32
 * feature IDs, serialized as the code, the count, then each ID.
 */
using Cyvovo.Beldalio.Service.Streaming;
using System;
using System.Collections.Generic;

namespace Cyvovo.Beldalio.Service.Commands
{
    public class ConnectFeatureToReflinkCommandResult
        : ICommandResult
    {
        public ConnectFeatureToReflinkCommandResult()
        {
            // Defaults to code 0 and an empty list, so Encode works before anything is filled in.
            ErrorCode = 0;
            FeatureIds = new List<Int32>();
        }

        public void Encode(BinaryStream stream)
        {
            stream.Write(ErrorCode);
            stream.Write(FeatureIds.Count);
            foreach (int i in FeatureIds) stream.Write(i);
        }

        public void Decode(BinaryStream stream)
        {
            Int32 tempInt;
            stream.Read(out tempInt);
            ErrorCode = tempInt;

            FeatureIds.Clear();

            Int32 count;
            stream.Read(out count);
            // A count of 0 skips the loop and leaves FeatureIds empty; any other count reads that
            // many Int32 values.
            for (int i = 0; i < count; i++)
            {
                stream.Read(out tempInt);
                FeatureIds.Add(tempInt);
            }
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
