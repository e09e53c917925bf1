/*
 * Carries a request to create features from a composite geometry with attributes within a task,
 * plus a result listing the IDs of the created features. Encode writes the base header, the task
 * GUID as text, the geometry block through NDAPI_CompositeGeometryWithAttributes's own Encode,
 * then the result, and Decode reads the same order back into the existing objects. The properties
 * are thin wrappers over private fields that Encode and Decode use directly.
 */
using Cyvovo.Beldalio.Service.Streaming;
using Cyvovo.Beldalio.Service.Geometry;
using System;
using System.Collections.Generic;

namespace Cyvovo.Beldalio.Service.Commands
{
    public class CreateFeaturesWithMultipleGeometriesCommand
        : BeldalioCommandBase
    {
        public override void Invoke( ICommandInvokerStrategy invokerStrategy )
        {
            invokerStrategy.Invoke( this );
        }

        private CreateFeaturesWithMultipleGeometriesCommandResult m_result = new CreateFeaturesWithMultipleGeometriesCommandResult();

        public override ICommandResult Result
        {
            get
            {
                return m_result;
            }
        }

        public override CommandIds CommandId
        {
            get
            {
                return CommandIds.CREATES_FEATURE_WITH_MULTIPLE_GEOMETRIES;
            }
        }

        public override void Encode( BinaryStream stream )
        {
            base.Encode( stream );
            stream.Write( m_taskGUID.ToString() );

            m_geometries.Encode( stream );

            m_result.Encode( stream );
        }

        public override void Decode( BinaryStream stream )
        {
            base.Decode( stream );
            string tempString;
            stream.Read( out tempString );
            // new Guid(string) throws FormatException on malformed text, leaving the geometry and
            // result undecoded.
            m_taskGUID = new Guid( tempString );

            // Decodes into the current geometry object in place, so a reference taken earlier
            // through Geometries sees the decoded data.
            m_geometries.Decode( stream );

            m_result.Decode( stream );
        }

        public System.Guid TaskGUID
        {
            get
            {
                return m_taskGUID;
            }
            set
            {
                m_taskGUID = value;
            }
        }

        public NDAPI_CompositeGeometryWithAttributes Geometries
        {
            get
            {
                return m_geometries;
            }
            set
            {
                m_geometries = value;
            }
        }

        Guid m_taskGUID = System.Guid.Empty;
        /// <summary>
        /// Both fields start non-null so Encode and Decode work on a fresh command; setting
        /// Geometries to null makes them throw NullReferenceException.
        /// </summary>
        NDAPI_CompositeGeometryWithAttributes m_geometries = new NDAPI_CompositeGeometryWithAttributes();
    }

    /// <summary>
    /// Result with an error code that starts at 0 and the string IDs of the created features,
    /// written as the code, the count, then each ID.
    /// </summary>
    public class CreateFeaturesWithMultipleGeometriesCommandResult
        : ICommandResult
    {
        int m_ErrorCode = 0;
        public void Encode( BinaryStream stream )
        {
            stream.Write( m_ErrorCode );
            stream.Write( m_createdFeatures.Count );
            foreach ( string id in m_createdFeatures )
                stream.Write( id );
        }

        public void Decode( BinaryStream stream )
        {
            // Reads straight into the backing field through out, bypassing the ErrorCode property.
            stream.Read( out m_ErrorCode );

            m_createdFeatures.Clear();
            int size;
            stream.Read( out size );
            for ( int i = 0; i < size; ++i )
            {
                string id;
                stream.Read( out id );
                m_createdFeatures.Add( id );
            }
        }

        public int ErrorCode
        {
            get
            {
                return m_ErrorCode;
            }
            set
            {
                m_ErrorCode = value;
            }
        }

        public List<string> CreatedFeatures
        {
            get
            {
                return m_createdFeatures;
            }
            set
            {
                m_createdFeatures = value;
            }
        }
        List<String> m_createdFeatures = new List<String>();
    }
}
