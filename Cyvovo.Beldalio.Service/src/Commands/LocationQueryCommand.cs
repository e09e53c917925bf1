/*
 * Carries a get, update or delete request for a named location query on a task; the reply holds an
 * error code and a query. The command stream holds the base fields, the mode as a uint, the task
 * GUID, the query name and the query's own encoding. The result is not written with the command;
 * LocationQueryCommandResult encodes it separately, error code first and then the query.
 */
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
	public class LocationQueryCommand : BeldalioCommandBase 
	{
		public enum Mode : uint
		{
			MODE_GET = 0
			, MODE_UPDATE = 1
			, MODE_DELETE = 2
		}
		public LocationQueryCommand.Mode CommandMode { get; set; } = LocationQueryCommand.Mode.MODE_GET;

		public System.Guid TaskGuid { get; set; } = System.Guid.Empty;

		public string QueryName { get; set; } = "";
		public LocationQuery LocationQuery { get; set; } = new LocationQuery();

		public override void Invoke( ICommandInvokerStrategy invokerStrategy )
		{
			invokerStrategy.Invoke( this );
		}

		private readonly LocationQueryCommandResult m_result = new LocationQueryCommandResult();

		public override ICommandResult Result
		{
			get { return m_result; }
		}

		public override CommandIds CommandId
		{
			get { return CommandIds.LOCATION_QUERY; }
		}

		public override void Encode( BinaryStream stream ) 
		{
			base.Encode( stream ); 
			stream.Write( (uint) CommandMode );
			// The Guid goes through the stream's Guid overload rather than as text, so both ends
			// must use that overload.
			stream.Write( TaskGuid );
			stream.Write( QueryName );
			LocationQuery.Encode( stream );
		}

		public override void Decode( BinaryStream stream )
		{
			base.Decode( stream );

			uint mode;
			stream.Read( out mode );
			// The cast does not check the value, so a uint above 2 gives a Mode with no named
			// member instead of an error.
			CommandMode = (LocationQueryCommand.Mode) mode;

			System.Guid tmpGuid;
			stream.Read( out tmpGuid );
			TaskGuid = tmpGuid;

			string queryName;
			stream.Read( out queryName );
			QueryName = queryName;
			
			// A fresh query is decoded and then assigned, so a LocationQuery reference taken
			// before Decode keeps its old contents.
			LocationQuery tmpLocQuery = new LocationQuery();
			tmpLocQuery.Decode( stream );
			LocationQuery = tmpLocQuery;
		}
	}

	public class LocationQueryCommandResult : ICommandResult
	{
		public int ErrorCode { get; set; }
		public LocationQuery LocationQuery { get; set; } = new LocationQuery();

		public void Encode( BinaryStream stream )
		{
			stream.Write( ErrorCode );
			LocationQuery.Encode( stream );
		}

		public void Decode( BinaryStream stream )
		{
			int tmpErrorCode;
			stream.Read( out tmpErrorCode);
			ErrorCode = tmpErrorCode;
			LocationQuery tmpLocQuery = new LocationQuery();
			tmpLocQuery.Decode(stream);
			LocationQuery = tmpLocQuery;

		}
	}
}
