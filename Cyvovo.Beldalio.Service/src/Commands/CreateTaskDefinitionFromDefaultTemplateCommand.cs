using System;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// Command to create a task definition from a given default template
    /// </summary>
    public class CreateTaskDefinitionFromDefaultTemplateCommand : BeldalioCommandBase
    {
        /// <summary>
        /// sedn command to the server
        /// </summary>
        /// <param name="invokerStrategy"></param>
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
            get { return CommandIds.CREATE_TASKDEFINITION_FROM_DEFAULT_TEMPLATE; }
        }

        /// <summary>
        /// Encodes the command in the given stream, order of items must be the same when the object is encoded and decoded.
        /// </summary>
        /// <param name="stream"></param>
        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            // Field order is TAG, name, parent, then the result; Decode reads in exactly this
            // order.
            stream.Write(m_TAG);
            stream.Write(m_TaskDefinitionName);
            // The parent is kept as a plain string and is not parsed as a GUID on either side.
            stream.Write(m_TaskDefinitionParent);
            m_result.Encode(stream);
        }

        /// <summary>
        /// Decodes the command from the given stream, order of items must be the same when the object is encoded and decoded.
        /// </summary>
        /// <param name="stream"></param>
        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            stream.Read(out m_TAG);
            stream.Read(out m_TaskDefinitionName);
            string tmpGuidStr;
            // Read into a temporary and copied as is, so any string, including an empty one,
            // passes through.
            stream.Read(out tmpGuidStr); m_TaskDefinitionParent = tmpGuidStr;

            m_result.Decode(stream);
        }

        #region public methods
        public string TAG
        {
            get { return m_TAG; }
            set { m_TAG = value; }
        }

        public string TaskDefinitionName
        {
            get { return m_TaskDefinitionName; }
            set { m_TaskDefinitionName = value; }
        }

        public string TaskDefinitionParent
        {
            get { return m_TaskDefinitionParent; }
            set { m_TaskDefinitionParent = value; }
        }
        #endregion
        #region private attributes
        string m_TAG = "";
        string m_TaskDefinitionName = "";
        string m_TaskDefinitionParent = "";
        CreateTaskDefinitionFromDefaultTemplateCommandResult m_result = new CreateTaskDefinitionFromDefaultTemplateCommandResult();
        #endregion
    }


    #region command result
    /// <summary>
    /// Command result for CreateTaskDefinitionFromDefaultTemplateCommand
    /// </summary>
    public class CreateTaskDefinitionFromDefaultTemplateCommandResult : ICommandResult
    {
        #region public methods
        /// <summary>
        /// initialize members with valid data.
        /// </summary>
        public CreateTaskDefinitionFromDefaultTemplateCommandResult()
        {
            // Overrides the ERROR initializer, so an unfilled result reports OK.
            m_ErrorCode = (int)ResultErrorCodes.OK;
        }
        public int ErrorCode
        {
            get { return m_ErrorCode; }
            set { m_ErrorCode = value; }
        }

        #region ICommandResult Member

        public void Encode(BinaryStream stream)
        {
            // The error code is written before the GUID here, the reverse of the order used by
            // most other results.
            stream.Write(m_ErrorCode);
            stream.Write(m_TaskGUID.ToString());
        }
        public void Decode(BinaryStream stream)
        {
            stream.Read(out m_ErrorCode);
            string tmpGuidStr;
            // An empty or malformed GUID string makes this throw, so the server must always send a
            // parsable GUID, even on failure.
            stream.Read(out tmpGuidStr); m_TaskGUID = new Guid(tmpGuidStr);
        }

        #endregion
        public Guid TaskGUID
        {
            get { return m_TaskGUID; }
            set { m_TaskGUID = value; }
        }
        #endregion
        #region private attributes
        int m_ErrorCode = (int)ResultErrorCodes.ERROR; // default value 
        /// <summary>
        /// Guid.Empty until the server fills in the id of the created task.
        /// </summary>
        Guid m_TaskGUID = Guid.Empty;
        #endregion
    }
    #endregion
}
