/*
 * Carries a task GUID and an optional time stamp as a command with id
 * DCM_TASK_LASTEXECUTIONTIMESTAMP, and its result carries a time stamp and an error code. The
 * SetTimeStamp flag is written before the time and decides whether the time is written at all, and
 * Decode reads the flag first to decide whether to read it. Times travel as long Windows file
 * times through ToFileTime and FromFileTime.
 */
using System;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{   
	/**
	 * @brief handle set of time stamp where the task was executed for the last time
	*/
    public class TaskExecutionTimeStampCommand : BeldalioCommandBase
    {
        private TaskExecutionTimeStampCommandResult m_result = null;
        public TaskExecutionTimeStampCommand() : base()
        {
            m_result = new TaskExecutionTimeStampCommandResult();
            // This value stays in place when Decode reads a false SetTimeStamp flag, because only
            // a true flag replaces it.
            TimeStamp = DateTime.Now;
        }

        #region IBeldalioCommand Member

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
            get { return CommandIds.DCM_TASK_LASTEXECUTIONTIMESTAMP; }
        }

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            stream.Write(TaskGUID.ToString());
            stream.Write(SetTimeStamp);
            // The layout depends on the flag: false gives GUID, flag, result; true gives GUID,
            // flag, time, result.
            if (SetTimeStamp)
                stream.Write(TimeStamp.ToFileTime());
            m_result.Encode(stream);
        }
        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            long fileTime; bool tmpBool; string tmpStr;
            stream.Read(out tmpStr); 
            TaskGUID = new Guid(tmpStr);
            stream.Read(out tmpBool); 
            SetTimeStamp = tmpBool;
            if (SetTimeStamp)
            {
                stream.Read(out fileTime);
                // FromFileTime returns local time, matching ToFileTime's conversion of a local
                // value such as DateTime.Now.
                TimeStamp = DateTime.FromFileTime(fileTime);
            }
            m_result.Decode(stream);
        }        
        #endregion


        #region public methods

        public Guid TaskGUID { get; set; }
        public DateTime TimeStamp { get; set; }
        public bool SetTimeStamp { get; set; }

        #endregion
    }

    /**
	 * IBeldalioCommand result
	*/
    public class TaskExecutionTimeStampCommandResult : ICommandResult
    {
        #region public methods
        public TaskExecutionTimeStampCommandResult() : base()
        {
           // Starts at -100 until Decode or a caller replaces it.
           ErrorCode = -100;
           TimeStamp = DateTime.Now;
        }

        #region ICommandResult Member

        public void Encode(BinaryStream stream)
        {
            // The result always writes its time, unlike the command's flag-guarded one, so Decode
            // always reads a long before the error code.
            stream.Write(TimeStamp.ToFileTime());
            stream.Write(ErrorCode);
        }

        public void Decode(BinaryStream stream)
        {
            int tmpErrCode; long ft;
            stream.Read(out ft); 
            TimeStamp = DateTime.FromFileTime(ft);
            stream.Read(out tmpErrCode);
            ErrorCode = tmpErrCode;
        }
        #endregion


        public DateTime TimeStamp { get; set; }
        public int ErrorCode { get; set; }

        #endregion

    }
}
