using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// Command class that represents the query 
    /// 'get the id of the task with the given object id'
    /// </summary>
    public class GetTaskWithObjectIdAsResultCommand : BeldalioCommandBase
    {
        /// <summary>
        /// send command to the server
        /// </summary>
        public override void Invoke(ICommandInvokerStrategy invokerStrategy)
        {
            invokerStrategy.Invoke(this);
        }

        /// <summary>
        /// get the result object that holds the result structure. 
        /// </summary>
        public override ICommandResult Result
        {
            get { return m_result; }
        }

        /// <summary>
        /// get the command id for the command
        /// </summary>
        public override CommandIds CommandId
        {
            get { return CommandIds.GET_TASKSWITHOBJECTIDASRESULT; }
        }

        /// <summary>
        /// Encodes the command in the given stream, order of items must be the same when the object is encoded and decoded.
        /// </summary>
        /// <param name="stream"></param>
        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            // The object id is an int and goes before the tag.
            stream.Write(ObjectId);
            stream.Write(TAG);
            m_result.Encode(stream);
        }

        /// <summary>
        /// Decodes the command from the given stream, order of items must be the same when the object is encoded and decoded.
        /// </summary>
        /// <param name="stream"></param>
        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);

            int tmpInt;
            stream.Read(out tmpInt);
            ObjectId = tmpInt;

            string tmpGuidStr;
            stream.Read(out tmpGuidStr);
            TAG = tmpGuidStr;
            m_result.Decode(stream);
        }


        public int ObjectId { get; set; }


        public string TAG { get; set; }


        readonly GetTaskWithObjectIdAsResultCommandResult m_result = new GetTaskWithObjectIdAsResultCommandResult();
    }

    /// <summary>
    /// Result class for the command GetTaskWithObjectIdAsResultCommand
    /// </summary>
    public class GetTaskWithObjectIdAsResultCommandResult : ICommandResult
    {
        #region ICommandResult Member

        public int ErrorCode
        {
            get { return m_errorCode;}
            set { m_errorCode = value; }
        }

        public void Encode(BinaryStream stream)
        {
            // The error code is written before the task type, and Decode follows the same order.
            stream.Write(m_errorCode);
            m_taskType.Encode(stream);
        }

        public void Decode(BinaryStream stream)
        {
            stream.Read(out m_errorCode);
            // The task type decodes into the existing instance, which is readonly and created with
            // the SINGLE kind.
            m_taskType.Decode(stream);
        }

        #endregion


        public TaskType TaskTypeFound
        {
            get { return m_taskType; }
        }

        readonly TaskType m_taskType = new TaskType( TaskType.TaskType_Type.SINGLE);
        /// <summary>
        /// Defaults to 0, unlike the other results that start from ERROR or OK.
        /// </summary>
        private int m_errorCode;
    }
}
