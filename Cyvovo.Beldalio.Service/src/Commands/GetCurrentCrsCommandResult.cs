using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
	/// <summary>
	/// Class containing result of a GetCurrentCrs command.
	/// </summary>
	public class GetCurrentCrsCommandResult : Cyvovo.Beldalio.Service.Commands.ICommandResult
	{
		#region Constructor

		public GetCurrentCrsCommandResult()
		{
			// Every ID starts at 0, which stays in place until Decode or the caller sets a real
			// value.
			this.ErrorCode = 0;
			this.ProjectedCrsId = 0;
			this.VerticalCrsId = 0;
			this.CompoundCrsId = 0;
		}

		#endregion // Constructor
		#region IStreaming members

		public void Encode(Cyvovo.Beldalio.Service.Streaming.BinaryStream stream)
		{
			// Write the header, and let all the implementations stating what
			// they implement.
			stream.Write(ErrorCode);

			stream.Write(this.ProjectedCrsId);
			stream.Write(this.VerticalCrsId);
			stream.Write(this.CompoundCrsId);
		}

		public void Decode(BinaryStream stream)
		{
			// One int local is reused for all four values; the order error code, projected,
			// vertical, compound must match Encode.
			int errorValue;
			stream.Read(out errorValue);
			ErrorCode = errorValue;

			stream.Read(out errorValue);
			this.ProjectedCrsId = errorValue;
			stream.Read(out errorValue);
			this.VerticalCrsId = errorValue;
			stream.Read(out errorValue);
			this.CompoundCrsId = errorValue;
		}

		#endregion // IStreaming members

		#region Class-specific public members

		/// <summary>
		/// Contains the error code if the command could not be executed.
		/// </summary>
		public int ErrorCode { get; set; }

		/// <summary>
		/// Contains the ID for the projected CRS.
		/// </summary>
		public int ProjectedCrsId { get; set; }

		/// <summary>
		/// Contains the ID for the vertical CRS.
		/// </summary>
		public int VerticalCrsId { get; set; }

		/// <summary>
		/// Contains the ID for the compound CRS.
		/// </summary>
		public int CompoundCrsId { get; set; }

		#endregion // Class-specific public members

	} // GetCurrentCrsCommandResult
}
