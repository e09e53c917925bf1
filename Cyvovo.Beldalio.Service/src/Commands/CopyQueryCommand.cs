using System;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// Command class that represents the copy query statment
    /// </summary>
    public class CopyQueryCommand : BeldalioCommandBase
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
            get { return CommandIds.COPY_QUERY; }
        }

        /// <summary>
        /// Encodes the command in the given stream, order of items must be the same when the object is encoded and decoded.
        /// </summary>
        /// <param name="stream"></param>
        public override void Encode(BinaryStream stream)
        {
            // The base fields come first so the receiver can read the common header before the
            // command-specific fields.
            base.Encode(stream);
            // GUIDs travel as their string form and are parsed back with new Guid, which throws on
            // a malformed string.
            stream.Write(m_SourceTaskGUID.ToString());
            stream.Write(m_SourceQueryName);
            stream.Write(m_TargetTaskGUID.ToString());
            stream.Write(m_TargetQueryName);
            // The result follows the four command fields, so the same stream carries the request
            // and a place for its answer.
            m_result.Encode(stream);
        }

        /// <summary>
        /// Decodes the command from the given stream, order of items must be the same when the object is encoded and decoded.
        /// </summary>
        /// <param name="stream"></param>
        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);

            string tmpGuidStr;
            // The same temporary string is reused for both GUIDs; each is parsed before the next
            // read overwrites it.
            stream.Read(out tmpGuidStr); m_SourceTaskGUID = new Guid(tmpGuidStr);
            stream.Read(out m_SourceQueryName);

            stream.Read(out tmpGuidStr); m_TargetTaskGUID = new Guid(tmpGuidStr);
            stream.Read(out m_TargetQueryName);

            // Reads the result last, matching where Encode wrote it.
            m_result.Decode(stream);
        }

        #region public methods
        public Guid SourceTaskGUID
        {
            get { return m_SourceTaskGUID; }
            set { m_SourceTaskGUID = value; }
        }
        public string SourceQueryName
        {
            get { return m_SourceQueryName; }
            set { m_SourceQueryName = value; }
        }
        public Guid TargetTaskGUID
        {
            get { return m_TargetTaskGUID; }
            set { m_TargetTaskGUID = value; }
        }
        public string TargetQueryName
        {
            get { return m_TargetQueryName; }
            set { m_TargetQueryName = value; }
        }
        #endregion
        #region private attributes
        Guid m_SourceTaskGUID = Guid.Empty;
        string m_SourceQueryName = "";
        Guid m_TargetTaskGUID = Guid.Empty;
        string m_TargetQueryName = "";
        CopyQueryCommandResult m_result = new CopyQueryCommandResult();
        #endregion      
    }


    #region command result
    /// <summary>
    /// command result for copy query command
    /// </summary>
    public class CopyQueryCommandResult : ICommandResult
    {
        #region public methods
        /// <summary>
        /// initialize members with valid data.
        /// </summary>
        public CopyQueryCommandResult()
        {
            // Overrides the ERROR default from the field initializer, so a fresh result reports OK
            // until set otherwise.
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
            stream.Write(m_ErrorCode);

        }
        public void Decode(BinaryStream stream)
        {
            stream.Read(out m_ErrorCode);
        }

        #endregion
        #endregion
        #region private attributes
        /// <summary>
        /// Replaced by OK in the constructor before any caller sees it.
        /// </summary>
        int m_ErrorCode = (int)ResultErrorCodes.ERROR; // default value 
        #endregion
    }
    #endregion
}
