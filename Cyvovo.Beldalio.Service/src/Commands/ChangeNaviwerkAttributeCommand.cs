/*
 * Defines a command that either gets or creates a task, chosen by CommandMode. It also carries an
 * external-system tag, a reserved-only switch, a template name, a parent task definition and a
 * task name. Its result holds an error code and a TaskType. The request fields are written and
 * read in the same order, followed by the result.
 */
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
	public class GeneralDesignTaskCommand : BeldalioCommandBase
	{
		public override CommandIds CommandId => CommandIds.GENERAL_DESIGN_TASK;
		public override ICommandResult Result => m_result;

		public override void Invoke(ICommandInvokerStrategy invokerStrategy)
		{
			invokerStrategy.Invoke(this);
		}
		public override void Encode(BinaryStream stream)
		{
			base.Encode(stream);
			// The enum is sent as its uint value and cast back in Decode, so an undefined number
			// arrives unchanged rather than failing.
			stream.Write((uint)m_mode);
			stream.Write(m_externalSystemTag);
			stream.Write(m_onlyReserved);
			stream.Write(m_templateName);
			stream.Write(m_TaskDefinitionParent);
			stream.Write(m_taskName);

			m_result.Encode(stream);
		}
		public override void Decode(BinaryStream stream)
		{
			base.Decode(stream);
			stream.Read(out uint modeInt);
			m_mode = (CommandMode)modeInt;
			stream.Read(out m_externalSystemTag);
			stream.Read(out m_onlyReserved);
			stream.Read(out m_templateName);
			stream.Read(out m_TaskDefinitionParent);
			stream.Read(out m_taskName);

			m_result.Decode(stream);
		}

		//GETTERS/SETTERS

		public bool OnlyReserved
		{
			get { return m_onlyReserved; }
			set { m_onlyReserved = value; }
		}

		public CommandMode Mode
		{
			get { return m_mode; }
			set { m_mode = value; }
		}

		public string ExternalSystemTag
		{
			get { return m_externalSystemTag; }
			set { m_externalSystemTag = value; }
		}

		public string TemplateName
		{
			get { return m_templateName; }
			set { m_templateName = value; }
		}
		public string TaskDefinitionParent
		{
			get { return m_TaskDefinitionParent; }
			set { m_TaskDefinitionParent = value; }
		}

		public string TaskName
		{
			get { return m_taskName; }
			set { m_taskName = value; }
		}

		public enum CommandMode : uint
		{
			MODE_GET_TASK = 0,
			MODE_CREATE_TASK = 1
		}

		private readonly GeneralDesignTaskCommandResult m_result = new GeneralDesignTaskCommandResult();
		private string m_externalSystemTag =string.Empty;
		/// <summary>
		/// Defaults to true, so unless set the request asks only for reserved tasks.
		/// </summary>
		private bool m_onlyReserved = true;
		/// <summary>
		/// Defaults to getting a task; creating one requires setting Mode explicitly.
		/// </summary>
		private CommandMode m_mode = CommandMode.MODE_GET_TASK;
		private string m_templateName = string.Empty;
		private string m_TaskDefinitionParent = string.Empty;
		private string m_taskName = string.Empty;
	}

	public class GeneralDesignTaskCommandResult : ICommandResult
	{
		public int ErrorCode
		{
			get { return m_errorCode; }
			set { m_errorCode = value; }
		}

		public void Decode(BinaryStream stream)
		{
			stream.Read(out m_errorCode);
			// TaskType decodes into the existing instance, so ResultTaskType must not be null
			// before Decode.
			m_taskType.Decode(stream);
		}
		public void Encode(BinaryStream stream)
		{
			stream.Write(m_errorCode);
			m_taskType.Encode(stream);
		}
		public TaskType ResultTaskType
		{
			get { return m_taskType; }
			set { m_taskType = value; }
		}

		/// <summary>
		/// Starts as a COMPOSED task type.
		/// </summary>
		private TaskType m_taskType = new TaskType(TaskType.TaskType_Type.COMPOSED);
		/// <summary>
		/// -1 until set, so an unfilled result does not look successful if 0 means success.
		/// </summary>
		private int m_errorCode = -1;
	}
}
