/*
 * Carries a request to fetch features from a task, scoped by a query name and clipping regions
 * held in a LocationQuery, plus a result listing feature info entries. The command encodes the
 * base header, the task GUID through the stream's Guid overload, the query name and the clipping
 * regions; unlike the sibling commands here, its Encode and Decode write and read no result block.
 * The result serializes its own error code and a counted list of
 * GetFeatureCommandResult.FeatureInfo entries.
 */
using System;
using System.Collections.Generic;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// Executes a BeldalioLocationQuery based on the supplied Attributes
    /// </summary>
    /// <param name="stream"></param>
    public class GetClippedFeaturesFromTaskQueryCommand
        : BeldalioCommandBase
    {
        #region public 
        
        public Guid TaskGuid { get; set; } = Guid.Empty;
        public string QueryName { get; set; } = "";
        public LocationQuery ClippingRegions { get; set; } = new LocationQuery();


        public override void Invoke(ICommandInvokerStrategy invokerStrategy)
        {
            invokerStrategy.Invoke(this);
        }


        public override ICommandResult Result
        {
            get => m_result;
        }

        public override CommandIds CommandId
        {
            get => CommandIds.GET_CLIPPED_FEATURES_FROM_TASK_QUERY;
        }

      

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            // Written with the Guid overload rather than as text, so Decode reads it back with the
            // matching Guid Read.
            stream.Write(TaskGuid);
            stream.Write(QueryName);
            ClippingRegions.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            Guid temp;
            stream.Read(out temp);
            TaskGuid = temp;

            string queryName;
            stream.Read(out queryName);
            QueryName = queryName;

            // A fresh LocationQuery is decoded and then assigned, so the object previously held in
            // ClippingRegions is replaced rather than changed.
            LocationQuery loc = new LocationQuery();
            loc.Decode(stream);
            ClippingRegions = loc;
        }


        #endregion
        #region private
        private GetClippedFeaturesFromTaskQueryCommandResult m_result = new GetClippedFeaturesFromTaskQueryCommandResult();

        #endregion
    }

    /// <summary>
    /// GetLocationQueryResult
    /// Obtains the objectIds based on the supplied LocationQueryCommand
    /// </summary>
    public class GetClippedFeaturesFromTaskQueryCommandResult
        : ICommandResult
    {
        /// <summary>
        /// ErrorCode defaults to 0 as there is no constructor; an empty list writes only the count
        /// 0 after it.
        /// </summary>
        public void Encode(BinaryStream stream)
        {
            stream.Write(ErrorCode);

            stream.Write(FeatureInfoList.Count);
            foreach (var item in FeatureInfoList)
            {
                item.Encode(stream);
            }
        }

        public void Decode(BinaryStream stream)
        {
            int tempInt;
            stream.Read(out tempInt);
            ErrorCode = tempInt;


            stream.Read(out tempInt);
            FeatureInfoList.Clear();
            for (int i = 0; i < tempInt; i++)
            {
                var info = new GetFeatureCommandResult.FeatureInfo();
                info.Decode(stream);
                FeatureInfoList.Add(info);
            }
        }

        public int ErrorCode
        {
            get;
            set;
        }

        /// <summary>
        /// A public field rather than a property, cleared and refilled by Decode; assigning null to
        /// it makes Encode and Decode throw NullReferenceException.
        /// </summary>
        public List<GetFeatureCommandResult.FeatureInfo> FeatureInfoList = new List<GetFeatureCommandResult.FeatureInfo>();
    }
}
