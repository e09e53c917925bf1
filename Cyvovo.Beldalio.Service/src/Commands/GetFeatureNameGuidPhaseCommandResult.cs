using System;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// Class containing result of a GetFeatureNameGuidPhase command.
    /// </summary>
    public class GetFeatureNameGuidPhaseCommandResult : ICommandResult
    {
        #region Constructor

        public GetFeatureNameGuidPhaseCommandResult()
        {
            // Initialize with bad result.
            ErrorCode = (int)ResultErrorCodes.ERROR;
            // The empty GUID and empty strings keep Encode from writing null values for a fresh
            // result.
            FeatureGuid = Guid.Empty;
            FeatureName = "";
            FeaturePhase = "";
        }

        #endregion // Constructor

        #region IStreaming members

        public void Encode(BinaryStream stream)
        {
            // Write the header, and let all the implementations stating what
            // they implement.
            stream.Write(ErrorCode);
            // The GUID goes as text and Decode parses it with new Guid, which throws on text that
            // does not parse.
            stream.Write(FeatureGuid.ToString());
            stream.Write(FeatureName);
            stream.Write(FeaturePhase);
        }

        public void Decode(BinaryStream stream)
        {
            int value;
            stream.Read(out value);
            ErrorCode = value;
            string text;
            stream.Read(out text);
            FeatureGuid = new Guid(text);
            stream.Read(out text);
            FeatureName = text;
            stream.Read(out text);
            FeaturePhase = text;
        }

        #endregion // IStreaming members

        #region Public properties

        /// <summary>
        /// Contains the error code, in case the command cannot be executed.
        /// </summary>
        public int ErrorCode { get; set; }

		/// <summary>
		/// Contains the feature guid.
		/// </summary>
		public Guid FeatureGuid { get; set; }

        /// <summary>
        /// Contains the feature name.
        /// </summary>
        public string FeatureName { get; set; }

        /// <summary>
        /// Contains the feature phase.
        /// </summary>
        public string FeaturePhase { get; set; }

        #endregion // Public properties

    } // GetFeatureNameGuidPhaseCommandResult
}
