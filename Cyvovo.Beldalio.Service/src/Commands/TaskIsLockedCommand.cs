/*
 * Asks whether a task, identified by GUID, is locked; the reply carries a lock flag and an error
 * code. Encode writes the base fields, the GUID as text, and then the result's flag and code.
 * Decode reads them back in that order into the result created by the constructor.
 */
using System;

using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
	public class TaskIsLockedCommand : BeldalioCommandBase
	{
		public TaskIsLockedCommand() : base()
		{
			m_result = new TaskIsLockedCommandResult();
		}

		public System.Guid TaskGUID { get; set; }

		public override void Invoke( ICommandInvokerStrategy invokerStrategy )
		{
			invokerStrategy.Invoke( this );
		}

		public override ICommandResult Result { get { return m_result; } }
		
		public override CommandIds CommandId { get { return CommandIds.TASK_IS_LOCKED; } }
		
		public override void Encode( BinaryStream stream )
		{
			base.Encode(stream);
			stream.Write(TaskGUID.ToString());
			m_result.Encode(stream);
		}

		public override void Decode(BinaryStream stream)
		{
			base.Decode(stream);
			string val;
			stream.Read(out val);
			TaskGUID = new System.Guid(val);
			m_result.Decode(stream);
		}
		private TaskIsLockedCommandResult m_result;
	}

	public class TaskIsLockedCommandResult : ICommandResult
	{
        public TaskIsLockedCommandResult() : base()
        {
            Lock = false;
            // A new result reports unlocked with code -100 until Decode or a caller sets other
            // values.
            ErrorCode = -100;
        }

        public bool Lock { get; set; }

        public int ErrorCode { get; set; }

        public void Encode( BinaryStream stream )
        {
            stream.Write( Lock );
            stream.Write( ErrorCode );
        }

        public void Decode( BinaryStream stream )
        {
            // Properties can't be passed as out arguments, so the values are read into locals and
            // then assigned.
            int tmpErrorCode;
            bool tmpLock;
            stream.Read( out tmpLock );
            Lock = tmpLock;
            stream.Read( out tmpErrorCode );
            ErrorCode = tmpErrorCode;
        }
    }
}
