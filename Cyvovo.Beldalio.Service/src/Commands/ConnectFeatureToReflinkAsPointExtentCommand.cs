/*
 * Carries a request to attach features to a reflink, each feature given as an Int32 ID paired with
 * a double offset, together with the result for it, serialized as one BinaryStream message. Encode
 * writes the base header, ReflinkId as Int64, the count of pairs and each pair, then the result,
 * and Decode reads them back in the same order. The result type is
 * ConnectFeatureToReflinkAsPointExtentCommandResult.
 */
using Cyvovo.Beldalio.Service.Streaming;

using System;
using System.Collections.Generic;

namespace Cyvovo.Beldalio.Service.Commands
{
    public class ConnectFeatureToReflinkAsPointExtentCommand
        : BeldalioCommandBase
    {
        public ConnectFeatureToReflinkAsPointExtentCommand()
        {
            // With ReflinkId 0 and an empty list, an unset command encodes as the header, an Int64
            // 0, a count of 0 and the result.
            ReflinkId = 0;
            FeatureIds = new List<Tuple<int, double>>();
        }

        private ConnectFeatureToReflinkAsPointExtentCommandResult m_result = new ConnectFeatureToReflinkAsPointExtentCommandResult();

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
                return CommandIds.CONNECT_FEATURE_TO_REFLINK_AS_POINTEXTENT;
            }
        }

      

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            int tempInt, sizeTemp;
            Int64 tempInt64;
            stream.Read(out tempInt64);
            ReflinkId = tempInt64;

            FeatureIds.Clear();

            // sizeTemp is the pair count; each iteration reads an Int32 then a double, matching
            // Item1 then Item2 in Encode. Example: a count of 2 followed by 7, 1.5, 9, 3.0 yields
            // (7, 1.5) and (9, 3.0).
            stream.Read(out sizeTemp);
            double tempDouble;
            for (int i = 0; i < sizeTemp; i++)
            {
                stream.Read(out tempInt);
                stream.Read(out tempDouble);
                FeatureIds.Add(Tuple.Create(tempInt, tempDouble));
            }

            // The result block follows the pairs, matching the order Encode uses.
            m_result.Decode(stream);
        }

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            stream.Write(ReflinkId);
            stream.Write(FeatureIds.Count);
            foreach (var tuple in FeatureIds)
            {
                stream.Write(tuple.Item1);
                stream.Write(tuple.Item2);
            }

            m_result.Encode(stream);
        }

        public override void Invoke(ICommandInvokerStrategy invokerStrategy)
        {
            invokerStrategy.Invoke(this);
        }

        public Int64 ReflinkId
        {
            get;
            set;
        }

        /// <summary>
        /// First contains the ID of the feature and the Second contains the offset for connecting the Feature to the ReflinkId
        /// </summary>
        public List<Tuple<Int32, double>> FeatureIds
        {
            get;
            set;
        }
    }
}
