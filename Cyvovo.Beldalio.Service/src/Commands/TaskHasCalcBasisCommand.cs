using System;

using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// Command class that represents the query
    ///  whether the task has an calcbasis or not.
    /// </summary>
    public class TaskHasCalcBasisCommand : BeldalioCommandBase
    {
        public override void Invoke(ICommandInvokerStrategy invokerStrategy )
        {
            invokerStrategy.Invoke(this);
        }
        public override ICommandResult Result
        {
            get { return m_result; }
        }

        public override CommandIds CommandId
        {
            get { return CommandIds.TASKHASCALCBASIS; }
        }

        /// <summary>
        /// Encodes the command in the given stream.
        /// </summary>
        /// <param name="stream"></param>
        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);

            // Only the task id is sent; the result is not part of this command's stream, unlike
            // most other commands here.
            stream.Write(m_TaskGUID.ToString());
        }

        /// <summary>
        /// Decodes the command from the given stream.
        /// </summary>
        /// <param name="stream"></param>
        public override void Decode(BinaryStream stream)
        {
            // Decode mirrors Encode and does not read a result either, so both ends must agree on
            // that.
            base.Decode(stream);
            string tmpGuidStr;
            stream.Read(out tmpGuidStr);
            // Throws a FormatException if the string is not a valid GUID.
            m_TaskGUID = new Guid(tmpGuidStr);
        }

        #region public methods
        public Guid TaskGUID
        {
            get { return m_TaskGUID; }
            set { m_TaskGUID = value; }
        }

        #endregion

        Guid m_TaskGUID = Guid.Empty;
        TaskHasCalcBasisCommandResult m_result = new TaskHasCalcBasisCommandResult();
    }

    #region task query result
    /// <summary>
    /// Command class that represents the result of the query
    ///  whether the task has an calcbasis or not.
    /// </summary>
    public class TaskHasCalcBasisCommandResult : ICommandResult
    {
        /// <summary>
        /// initialize members with valid data.
        /// </summary>
        public TaskHasCalcBasisCommandResult() 
        {
            // The field initializer sets ERROR, and this constructor then overrides it with OK, so
            // a new result reports OK.
            m_ErrorCode = (int)ResultErrorCodes.OK;
        }
        #region public methods
        public int ErrorCode
        {
            get { return m_ErrorCode; }
            set { m_ErrorCode = value; }
        }

        #region ICommandResult Member

        public void Encode(BinaryStream stream)
        {
            // The flag is written before the error code; reversing either side would mix the two
            // values.
            stream.Write(m_HasCalcBasis);
            stream.Write(m_ErrorCode);
        }

        public void Decode(BinaryStream stream)
        {
            stream.Read(out m_HasCalcBasis);
            stream.Read(out m_ErrorCode);
        }

        #endregion


        public bool HasCalcBasis
        {
            get { return m_HasCalcBasis; }
            set { m_HasCalcBasis = value; }
        }
        #endregion

        #region private fields

        int m_ErrorCode = (int)ResultErrorCodes.ERROR;
        bool m_HasCalcBasis = false;
        #endregion
    }
    #endregion
}
