/*
 * Wraps a terrain model path in a command whose reply holds only an error code. It uses the same
 * layout as the road model command.
 */
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
	/// <summary>
	/// Sets the terrain model path. A reserved uint 0 goes before the path, as in the road model command.
	/// </summary>
	public class SetTerrainModelCommand : BeldalioCommandBase
	{
		public override void Invoke(ICommandInvokerStrategy invokerStrategy)
		{
			invokerStrategy.Invoke(this);
		}
		
		private SetTerrainModelCommandResult m_result = new SetTerrainModelCommandResult();

		private string m_TerrainModelPath = "";

		public override ICommandResult Result
		{
			get { return m_result; }
		}

		public override CommandIds CommandId
		{
			get { return CommandIds.SET_TERRAINMODEL; }
		}

		public string TerrainModelPath
		{
			get { return m_TerrainModelPath; }
			set { m_TerrainModelPath = value; }
		}

		public override void Encode(BinaryStream stream)
		{
			base.Encode(stream);
			stream.Write((uint)0);
			// The result is not written with the command, so its error code is exchanged
			// separately.
			stream.Write(m_TerrainModelPath);
		}

		public override void Decode(BinaryStream stream)
		{
			base.Decode(stream);
			uint mode;
			// The reserved uint is read into mode and discarded, so any value is accepted. It must
			// still be consumed before the path is read.
			stream.Read(out mode);
			stream.Read(out m_TerrainModelPath);
		}
	}
	/// <summary>
	/// With no constructor, ErrorCode starts at -1 until it is set.
	/// </summary>
	public class SetTerrainModelCommandResult : ICommandResult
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
