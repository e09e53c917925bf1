/*
 * Holds the error code of a TIN surface feature save reply and writes or reads it as one int.
 */
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
	public class SaveTinSurfaceFeatureCommandResult : ICommandResult
	{
		/// <summary>
		/// This overrides the -1 initializer, so a new result starts at 0.
		/// </summary>
		public SaveTinSurfaceFeatureCommandResult()
		{
			m_ErrorCode = 0;
		}

		public void Encode(BinaryStream stream)
		{
			stream.Write(m_ErrorCode);
		}

		public void Decode(BinaryStream stream)
		{
			stream.Read(out m_ErrorCode);
		}

		public int ErrorCode
		{
			get { return m_ErrorCode; }
			set { m_ErrorCode = value; }
		}

		private int m_ErrorCode = -1;
	};
}
