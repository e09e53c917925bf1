using Cyvovo.Beldalio.Service.Streaming;

using System;
using System.Collections.Generic;

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// Links features to a reference link. Each feature carries two offsets and a station string.
    /// </summary>
    public class ConnectFeatureToReflinkCommand
        : BeldalioCommandBase
    {
        public ConnectFeatureToReflinkCommand()
        {
            ReflinkId = 0;
            FeatureIds = new List<Tuple<Int32, double, double, string>>();
        }

        private ConnectFeatureToReflinkCommandResult m_result = new ConnectFeatureToReflinkCommandResult();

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
                return CommandIds.CONNECT_FEATURE_TO_REFLINK;
            }
        }



        /// <summary>
        /// Each tuple is written as Int32, double, double, string. Decode must read the same four
        /// items in that order.
        /// </summary>
        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            stream.Write(ReflinkId);
            stream.Write(FeatureIds.Count);
            foreach (var tuple in FeatureIds)
            {
                stream.Write(tuple.Item1);
                stream.Write(tuple.Item2);
                stream.Write(tuple.Item3);
                stream.Write(tuple.Item4);
            }

            m_result.Encode(stream);
        }

        /// <summary>
        /// Mirror of Encode: base header, Int64 reflink id, count, four items per entry, then the
        /// result.
        /// </summary>
        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            int tempInt, sizeTemp;
            Int64 tempInt64;
            stream.Read(out tempInt64);
            ReflinkId = tempInt64;

            // Cleared before reading so a reused command holds only this stream's entries.
            FeatureIds.Clear();

            stream.Read(out sizeTemp);
            double tempDouble1;
            double tempDouble2;
            string tempString;
            for (int i = 0; i < sizeTemp; i++)
            {
                stream.Read(out tempInt);
                stream.Read(out tempDouble1);
                stream.Read(out tempDouble2);
                stream.Read(out tempString);
                FeatureIds.Add(Tuple.Create(tempInt, tempDouble1, tempDouble2, tempString));
            }

            m_result.Decode(stream);
        }

        /// <summary>
        /// Id of the Reflink this featuree is to be connected to
        /// </summary>
        public Int64 ReflinkId
        {
            get;
            set;
        }

        /// <summary>
        /// First contains the ID of the feature, second first offset for connecting piont, third second offset for connecting point and fourth contains the which station is the reflink should be used for station 0 is the refplink and any station not in there will be projected onto the reflink.
        /// </summary>
        public List<Tuple<Int32, double, double, string>> FeatureIds
        {
            get;
            set;
        }
    }
}
