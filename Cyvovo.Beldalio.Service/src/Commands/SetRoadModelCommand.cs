/*
 * Wraps a road model path in a command whose reply holds only an error code.
 */
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
	/// <summary>
	/// Sets the road model path. A reserved uint 0 goes before the path.
	/// </summary>
	public class SetRoadModelCommand : BeldalioCommandBase
	{
		public override void Invoke(ICommandInvokerStrategy invokerStrategy)
		{
			invokerStrategy.Invoke(this);
		}

		private SetRoadModelCommandResult m_result = new SetRoadModelCommandResult();

		private string m_RoadModelPath = "";

		public override ICommandResult Result
		{
			get { return m_result; }
		}

		public override CommandIds CommandId
		{
			get { return CommandIds.SET_ROADMODEL; }
		}

		public string RoadModelPath
		{
			get { return m_RoadModelPath; }
			set { m_RoadModelPath = value; }
		}

		public override void Encode(BinaryStream stream)
		{
			base.Encode(stream);
			// Decode reads and drops this uint, so removing it on one side would shift the path
			// read on the other.
			stream.Write((uint)0);
			// Encode does not write the result here, so the reply's error code is exchanged
			// separately from the command.
			stream.Write(m_RoadModelPath);
		}

		public override void Decode(BinaryStream stream)
		{
			base.Decode(stream);
			uint mode;
			stream.Read(out mode);
			stream.Read(out m_RoadModelPath);
		}
	}
	/// <summary>
	/// With no constructor, ErrorCode stays -1 until it is set, unlike the results that reset it to
	/// 0.
	/// </summary>
	public class SetRoadModelCommandResult : ICommandResult
	{
		public int ErrorCode
		{
			get { return m_ErrorCode; }
			set { m_ErrorCode = value; }
		}

		public void Encode(BinaryStream stream)
		{
			stream.Write(m_ErrorCode);
		}

		public void Decode(BinaryStream stream)
		{
			stream.Read(out m_ErrorCode);
		}

		private int m_ErrorCode = -1;
	}
}
