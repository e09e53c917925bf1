/*
 * Sends a DWG file name and gets back an error code and a task GUID. The command writes the base
 * fields, the file name and then the result. The result writes its error code before its GUID, and
 * the GUID goes as text, so the read order in Decode must match.
 */
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
	public class SendDwgToQuadriCommand : BeldalioCommandBase
	{
		public override void Invoke(ICommandInvokerStrategy invokerStrategy)
		{
			invokerStrategy.Invoke(this);
		}

		private SendDwgToQuadriCommandResult m_result = new SendDwgToQuadriCommandResult();
		private string m_Filename = "";

		public override ICommandResult Result
		{
			get { return m_result; }
		}

		public override CommandIds CommandId
		{
			get { return CommandIds.SEND_DWG_TO_QUADRI; }
		}

		public string Filename
		{
			get { return m_Filename; }
			set { m_Filename = value; }
		}

		public override void Encode(BinaryStream stream)
		{
			base.Encode(stream);
			stream.Write(m_Filename);
			m_result.Encode(stream);
		}

		public override void Decode(BinaryStream stream)
		{
			base.Decode(stream);
			stream.Read(out m_Filename);
			m_result.Decode(stream);
		}
	}

	public class SendDwgToQuadriCommandResult : ICommandResult
	{
		/// <summary>
		/// This overrides the -1 initializer, so a new result starts at 0 with an empty GUID.
		/// </summary>
		public SendDwgToQuadriCommandResult()
		{
			m_ErrorCode = 0;
		}
		private System.Guid m_TaskGUID = System.Guid.Empty;

		public int ErrorCode
		{
			get { return m_ErrorCode; }
			set { m_ErrorCode = value; }
		}

		public System.Guid TaskGUID
		{
			get { return m_TaskGUID; }
			set { m_TaskGUID = value; }
		}

		public void Encode(BinaryStream stream)
		{
			stream.Write(m_ErrorCode);
			stream.Write(m_TaskGUID.ToString());
		}

		public void Decode(BinaryStream stream)
		{
			stream.Read(out m_ErrorCode);
			string tmpVal;
			stream.Read(out tmpVal);
			// The GUID is read as text, and the Guid constructor throws when the string is not a
			// valid Guid format.
			m_TaskGUID = new System.Guid(tmpVal);
		}

		private int m_ErrorCode = -1;
	}
}
