using System;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// Class containing result of a GetFeatureIdFromGuid command.
    /// </summary>
    public class GetFeatureIdFromGuidCommandResult : ICommandResult
    {
        #region Constructor

        public GetFeatureIdFromGuidCommandResult()
        {
            // Initialize with bad result.
            ErrorCode = -100;
            // ObjectId, TypeId and Version stay 0 until they are decoded or set; the error code
            // starts at -100.
            ObjectId = 0;
            TypeId = 0;
            Version = 0;
        }

        #endregion // Constructor

        #region IStreaming members

        public void Encode(BinaryStream stream)
        {
            // Write the header, and let all the implementations stating what
            // they implement.
            stream.Write(ErrorCode);
            stream.Write(ObjectId);
            stream.Write(TypeId);
            stream.Write(Version);
        }

        public void Decode(BinaryStream stream)
        {
            int value;
            stream.Read(out value);
            ErrorCode = value;
            // The three longs must be read in the same order Encode writes them: ObjectId, TypeId,
            // Version.
            long longValue;
            stream.Read(out longValue);
            ObjectId = longValue;
            stream.Read(out longValue);
            TypeId = longValue;
            stream.Read(out longValue);
            Version = longValue;
        }

        #endregion // IStreaming members

        #region Public properties

        /// <summary>
        /// Contains the error code, in case the command cannot be executed.
        /// </summary>
        public int ErrorCode { get; set; }
        
        /// <summary>
        /// The Beldalio object id.
        /// </summary>
        public long ObjectId { get; set; }

        /// <summary>
        /// The Beldalio object type.
        /// </summary>
        public long TypeId { get; set; }

        /// <summary>
        /// The Beldalio object version.
        /// </summary>
        public long Version { get; set; }

        #endregion // Public properties

    } // GetFeatureIdFromGuidCommandResult
}
