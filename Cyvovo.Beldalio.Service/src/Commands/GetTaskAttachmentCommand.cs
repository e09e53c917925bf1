using System;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// Command class that represents the query 'get attachments for the given task'
    /// </summary>
    public class GetTaskAttachmentCommand : BeldalioCommandBase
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
            get { return CommandIds.GET_TASK_ATTACHMENT; }
        }

        /// <summary>
        /// Encodes the command in the given stream, order of items must be the same when the object is encoded and decoded.
        /// </summary>
        /// <param name="stream"></param>
        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            // The request fields are written without the result, and Decode reads no result
            // either.
            stream.Write(m_TaskGUID.ToString());
            stream.Write(m_attachmentName);
            // The flag is sent as a long after the attachment name.
            stream.Write(m_PathAndExtensionFlag);
        }

        /// <summary>
        /// Decodes the command from the given stream, order of items must be the same when the object is encoded and decoded.
        /// </summary>
        /// <param name="stream"></param>
        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);

            string tmpGuidStr;
            // Throws if the string is not a valid GUID.
            stream.Read(out tmpGuidStr); m_TaskGUID = new Guid(tmpGuidStr);
            stream.Read(out m_attachmentName);
            stream.Read(out m_PathAndExtensionFlag);
        }

        #region public methods
        public Guid TaskGUID
        {
            get { return m_TaskGUID; }
            set { m_TaskGUID = value; }
        }
        public string AttachmentName
        {
            get { return m_attachmentName; }
            set { m_attachmentName = value; }
        }
        public long PathAndExtensionFlag
        {
            get { return m_PathAndExtensionFlag; }
            set { m_PathAndExtensionFlag = value; }
        }
        #endregion
        #region private attributes
        Guid m_TaskGUID = Guid.Empty;
        string m_attachmentName = "";
        long m_PathAndExtensionFlag = 0;
        GetTaskAttachmentCommandResult m_result = new GetTaskAttachmentCommandResult();
        #endregion
    }


    #region command task query
    /// <summary>
    /// Command result for GetTaskAttachmentCommand
    /// </summary>
    public class GetTaskAttachmentCommandResult : ICommandResult
    {
        #region public methods
        /// <summary>
        /// initialize members with valid data.
        /// </summary>
        public GetTaskAttachmentCommandResult()
        {
            // Overrides the ERROR initializer, so a new result reports OK.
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
            // The file string comes before the error code; Decode reads them in the same order.
            stream.Write(m_AttachmentFile);
            stream.Write(m_ErrorCode);
        }
        public void Decode(BinaryStream stream)
        {
            stream.Read(out m_AttachmentFile);
            stream.Read(out m_ErrorCode);
        }

        #endregion
        public string AttachmentFile
        {
            get { return m_AttachmentFile; }
            set { m_AttachmentFile = value; }
        }
        #endregion
        #region private attributes
        int m_ErrorCode = (int)ResultErrorCodes.ERROR; // default value 
        /// <summary>
        /// Empty until the server fills it in.
        /// </summary>
        string m_AttachmentFile = "";
        #endregion
    }
    #endregion
}
