using System;
using System.Collections.Generic;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// Reads the input features of a task's named query, clipped as ClippingMode says (0 none, 1 the
    /// location query's box, 2 its polygon, 3 its ref link section). Wire order: header, task GUID
    /// string, QueryName, ClippingMode, then the result.
    /// </summary>
    public class GetTaskSurfacesCommand : BeldalioCommandBase
    {
        private readonly GetTaskSurfacesCommandResult m_result = new GetTaskSurfacesCommandResult();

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
            get { return CommandIds.GET_TASK_SURFACES; }
        }

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            stream.Write(TaskGUID.ToString());
            stream.Write(QueryName);
            stream.Write(ClippingMode);
            m_result.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            stream.Read(out string taskGUIDText);
            TaskGUID = new Guid(taskGUIDText);
            stream.Read(out string queryName);
            QueryName = queryName;
            stream.Read(out int clippingMode);
            ClippingMode = clippingMode;
            m_result.Decode(stream);
        }

        public Guid TaskGUID { get; set; }
        public string QueryName { get; set; }
        public int ClippingMode { get; set; }
    }

    /// <summary>
    /// The features found, after the error code. Success is 1.
    /// </summary>
    public class GetTaskSurfacesCommandResult : ICommandResult
    {
        public void Encode(BinaryStream stream)
        {
            stream.Write(ErrorCode);
            stream.WriteList(FeatureInfoList);
        }

        public void Decode(BinaryStream stream)
        {
            stream.Read(out int errorCode);
            ErrorCode = errorCode;
            FeatureInfoList = stream.ReadList<FeatureInfo>();
        }

        public int ErrorCode { get; set; } = (int)ErrorCodes.ERROR;
        public List<FeatureInfo> FeatureInfoList { get; set; } = new List<FeatureInfo>();

        /// <summary>
        /// A feature found, with the members and the wire form of GetFeatureCommandResult's.
        /// </summary>
        public class FeatureInfo : GetFeatureCommandResult.FeatureInfo
        {
        }
    }
}
