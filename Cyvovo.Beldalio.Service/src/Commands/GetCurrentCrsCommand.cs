using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
	/// <summary>
	/// Get the current crs (ie. the one set in Beldalio).
	/// </summary>
	public class GetCurrentCrsCommand : BeldalioCommandBase
	{
		#region Constructor

		public GetCurrentCrsCommand()
		{
		}

		#endregion // Constructor
		#region BeldalioCommandBase class & BeldalioCommandBase abstract members

		public override void Invoke(Commands.ICommandInvokerStrategy invokerStrategy)
		{
			invokerStrategy.Invoke(this);
		}

		/// <summary>
		/// Gets the command result. That is the final result of our
		/// command.
		/// </summary>
		public override Commands.ICommandResult Result
		{
			get { return m_result; }
		}

		public override Commands.CommandIds CommandId
		{
			get { return CommandIds.GET_CURRENT_CRS; }
		}

		public override void Encode(Cyvovo.Beldalio.Service.Streaming.BinaryStream stream)
		{
			// first call the base class Encode method because it will encode
			// some crucial information.
			base.Encode(stream);

			// This command has no request fields, so only the base header and the result are
			// written.
			m_result.Encode(stream);
		}

		public override void Decode(BinaryStream stream)
		{
			// first call the base class Decode method because it will decode
			// some crucial information.
			base.Decode(stream);

			m_result.Decode(stream);
		}

		private GetCurrentCrsCommandResult m_result = new GetCurrentCrsCommandResult();

		#endregion // BeldalioCommandBase class & BeldalioCommandBase abstract members

	} // GetCurrentCrsCommand
}
