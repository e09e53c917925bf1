/*
 * Asks for a project to be selected. The command carries only the base fields, and its reply
 * carries a path and an error code. The result is not part of the command's stream, and
 * SelectProjectCommandResult writes NcpPath before ErrorCode, so its Decode must read them in that
 * order.
 */
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
	public class SelectProjectCommand : BeldalioCommandBase
	{
		public override void Invoke(ICommandInvokerStrategy invokerStrategy)
		{
			invokerStrategy.Invoke(this);
		}

		private SelectProjectCommandResult m_result = new SelectProjectCommandResult();

		public override ICommandResult Result
		{
			get { return m_result; }
		}

		public override CommandIds CommandId
		{
			get { return CommandIds.SELECT_PROJECT; }
		}

		public override void Encode(BinaryStream stream)
		{
			base.Encode(stream);
		}

		public override void Decode(BinaryStream stream)
		{
			base.Decode(stream);
		}
	}

	public class SelectProjectCommandResult : ICommandResult
	{
		public SelectProjectCommandResult()
		{
			// This runs after the field initializers, so a new result starts with error code 0 and
			// an empty path.
			m_ErrorCode = 0;
		}

		public int ErrorCode
		{
			get { return m_ErrorCode; }
			set { m_ErrorCode = value; }
		}

		public void Encode(BinaryStream stream)
		{
			stream.Write(m_NcpPath);
			stream.Write(m_ErrorCode);
		}

		public void Decode(BinaryStream stream)
		{
			stream.Read(out m_NcpPath);
			stream.Read(out m_ErrorCode);
		}

		public string NcpPath
		{
			get { return m_NcpPath; }
			set { m_NcpPath = value; }
		}

		private int m_ErrorCode = -1;
		private string m_NcpPath = "";
	}
}
