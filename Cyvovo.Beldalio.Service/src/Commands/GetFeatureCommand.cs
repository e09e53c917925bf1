using System;
using Cyvovo.Beldalio.Service.Streaming;


namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// Class that extract Features for a given task.
    /// Because of performances reasons, it is recommended not to pass id list of more than 100 entries
    /// For large amount of features, it is recommended to use the file storage approach
    ///    by setting the  <see cref="FileResult"> GetFeatureCommandResult.FileResult</see> property.
    ///    As a boundary the MaxStreamSize=1024 * 1024 * 100 Bytes in size has been defined. 
    /// </summary>
    public class GetFeatureCommand : BeldalioCommandBase
    {
        
        #region Constructor

        public GetFeatureCommand()
        {
			m_result = new GetFeatureCommandResult();
            // Defaults: geometry is extracted, render info is not, and both ID lists start empty
            // rather than null, so Encode can read .Length without a null check.
            UserConversionFile = null;
			ExtractRenderInfo = false;
			ExtractGeometry = true;
			ConvertSurfaceToTin = false;
			IgnoreGeometryWithouZValue = false;
			// The shared empty arrays are reused so an empty list costs no allocation; callers
			// must not rely on them being distinct instances.
			ObjectIds = m_emptyIntArr;
			EncodedObjectIds = m_emptyStringArr;
		}

        #endregion // Constructor

        #region BeldalioCommandBase class & BeldalioCommandBase abstract members

		public Guid TaskGUID { get; set; }

		public Int32 Mode { get; set; }

		public Int32[] ObjectIds { get; set; }
		
		public String[] EncodedObjectIds { get; set; }
		
		public string UserConversionFile { get; set; }
		
		public bool ExtractRenderInfo { get; set; }
		
		public bool ExtractGeometry { get; set; }
		
		public bool ConvertSurfaceToTin { get; set; }
		
		public bool IgnoreGeometryWithouZValue { get; set; }

		static int[] m_emptyIntArr = new Int32[ 0 ];
		static string[] m_emptyStringArr = new String[ 0 ];
		
		public override void Invoke(Commands.ICommandInvokerStrategy invokerStrategy)
        {
            invokerStrategy.Invoke(this);
        }

        /// <summary>
        /// Gets the command result. That is the final result of our command.
        /// </summary>
        public override Commands.ICommandResult Result
        {
            get { return m_result; }
		}

        public override Commands.CommandIds CommandId
        {
			get { return CommandIds.GET_FEATURE_COMMAND; }
        }

        public override void Encode(Cyvovo.Beldalio.Service.Streaming.BinaryStream stream)
        {
            // first call the base class Encode method because it will encode
            // some crucial information.
            base.Encode(stream);

			// The GUID is sent as text and parsed again with new Guid on decode, which throws on a
			// malformed string.
			stream.Write( TaskGUID.ToString() );
			stream.Write( Mode );
			// Each list goes as a count followed by its items, encoded IDs first and integer IDs
			// second; Decode depends on this order.
			stream.Write( EncodedObjectIds.Length );
			foreach( string id in EncodedObjectIds )
				stream.Write( id );
			stream.Write( ObjectIds.Length );
			foreach( Int32 id in ObjectIds )
				stream.Write( id );
			stream.Write( UserConversionFile );
			stream.Write( ExtractRenderInfo );
			stream.Write( ExtractGeometry );
			stream.Write( ConvertSurfaceToTin );
			stream.Write( IgnoreGeometryWithouZValue );
		}

        public override void Decode(BinaryStream stream)
        {
            // first call the base class Decode method because it will decode
            // some crucial information.
            base.Decode(stream);

			String text;
			Int32 value;
			int cnt;
			Int32 I;
			string encodedValue;
			Int32 id;

			stream.Read( out text );
			TaskGUID = new Guid( text );
			stream.Read( out value );
			Mode = value;
			stream.Read( out cnt );
			// A count of zero or less maps back to the shared empty array, so after decoding these
			// properties are never null.
			if( cnt > 0 ) {
				EncodedObjectIds = new String[ cnt ];
				for( I=0; I < cnt; I++ ) {
					stream.Read( out encodedValue );
					EncodedObjectIds[ I ] = encodedValue;
				}
			}
			else
				EncodedObjectIds = m_emptyStringArr;

			stream.Read( out cnt );
			if( cnt > 0 ) {
				ObjectIds = new Int32[ cnt ];
				for( I=0; I < cnt; I++ ) {
					stream.Read( out id );
					ObjectIds[ I ] = id;
				}
			}
			else
				ObjectIds = m_emptyIntArr;

			stream.Read( out text );
			UserConversionFile = text;
			bool bValue;
			stream.Read( out bValue );
			ExtractRenderInfo = bValue;
			stream.Read( out bValue );
			ExtractGeometry = bValue;
			stream.Read( out bValue );
			ConvertSurfaceToTin = bValue;
			stream.Read( out bValue );
			IgnoreGeometryWithouZValue = bValue;
        }

		/// <summary>
		/// Mode = 0, Get all features for the last selected Task.
		/// Mode = 1, Get all features for the last selected Task including its subtasks.
		/// Mode = 2, Get a specific feature for the last selected Task.
		/// Mode = 3, Get a specific feature for all Tasks.
		/// Mode = 4, Get the Task alignment curve.
		/// In the case aof Mode 2 and 3, the objectIds property needs to be specified.
		/// </summary>
		private GetFeatureCommandResult m_result;
		/// <summary>
		/// Mode values 2 and 3 need ObjectIds or EncodedObjectIds to be filled in.
		/// </summary>
		public const int MODE_GET_FEATUREIDS_OF_SELECTED_TASK = 0;
		public const int MODE_GET_FEATUREIDS_OF_SELECTED_TASK_AND_SUBTASK = 1;
		public const int MODE_GET_FEATURE_WITH_RENDERING_INFO = 2;
		public const int MODE_GET_ALL_FEATURE_WITH_RENDERING_INFO = 3;
		public const int MODE_GET_TASK_ALIGNMENT_CURVE = 4;
		#endregion // BeldalioCommandBase class & BeldalioCommandBase abstract members

	} // GetFeatureCommand
}
