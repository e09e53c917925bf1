using System;

using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// Command class that represents the query 'set most recently used task definition'
    /// </summary>
    public class SetMostRecentlyUsedTaskDefinitionCommand : BeldalioCommandBase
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
            get { return CommandIds.SET_MOST_RECENTLYUSED_TASKDEFINITION; }
        }

        /// <summary>
        /// Encodes the command in the given stream, order of items must be the same when the object is encoded and decoded.
        /// </summary>
        /// <param name="stream"></param>
        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            // The task GUID is the only request field, followed by the result.
            stream.Write(m_TaskGUID.ToString() );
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
            // Throws if the string is not a valid GUID.
            stream.Read(out tmpGuidStr); m_TaskGUID = new Guid(tmpGuidStr);
            m_result.Decode(stream);
        }

        #region public methods
        public Guid TaskGUID
        {
            get { return m_TaskGUID; }
            set { m_TaskGUID = value; }
        }
        #endregion
        #region private attributes
        Guid m_TaskGUID = Guid.Empty;
        SetMostRecentlyUsedTaskDefinitionCommandResult m_result = new SetMostRecentlyUsedTaskDefinitionCommandResult();
        #endregion
    }


    #region command result
    /// <summary>
    /// Command result for SetMostRecentlyUsedTaskDefinitionCommand
    /// </summary>
    public class SetMostRecentlyUsedTaskDefinitionCommandResult : ICommandResult
    {
        #region public methods
        /// <summary>
        /// initialize members with valid data.
        /// </summary>
        public SetMostRecentlyUsedTaskDefinitionCommandResult()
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
            stream.Write(m_ErrorCode);
        }
        public void Decode(BinaryStream stream)
        {
            stream.Read(out m_ErrorCode);

        }

        #endregion
        #endregion
        #region private attributes
        int m_ErrorCode = (int)ResultErrorCodes.ERROR; // default value 
        #endregion
    }
    #endregion
}
