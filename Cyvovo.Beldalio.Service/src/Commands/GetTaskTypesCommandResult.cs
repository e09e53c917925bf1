/*
 * Holds an error code and a TaskType value. The error code is encoded first and the task type
 * after it, the reverse of the result classes that put the error code last.
 */
using Cyvovo.Beldalio.Service.Streaming;
using System.ServiceModel;


namespace Cyvovo.Beldalio.Service.Commands
{
    public class GetTaskTypesCommandResult : ICommandResult
    {
        private TaskType m_taskType = new TaskType(TaskType.TaskType_Type.COMPOSED);
        private int m_errorCode = (int)ErrorCodes.ERROR;

        public GetTaskTypesCommandResult()
        {
            this.m_errorCode = (int)ErrorCodes.OK;
        }
        public void Encode(BinaryStream stream)
        {
            stream.Write(m_errorCode);
            m_taskType.Encode(stream);
        }

        public void Decode(BinaryStream stream)
        {
            stream.Read(out m_errorCode);
            // Decodes into the existing TaskType object, which starts as COMPOSED, rather than
            // creating a new one.
            m_taskType.Decode(stream);

        }

        #region Properties

        public int ErrorCode
        {
            get { return m_errorCode; }
            set { m_errorCode = value; }
        }

        public TaskType ResultTaskType
        {
            get { return m_taskType; }
            set { m_taskType = value; }
        }
        #endregion
    }
}
