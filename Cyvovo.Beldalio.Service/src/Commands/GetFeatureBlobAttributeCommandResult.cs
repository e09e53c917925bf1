using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// Class containing result of a GetFeatureBlobAttribute command.
    /// </summary>
    public class GetFeatureBlobAttributeCommandResult : ICommandResult
    {
        #region Constructor

        public GetFeatureBlobAttributeCommandResult()
        {
            // Initialize with bad result.
            ErrorCode = -100;
        }

        #endregion // Constructor

        #region IStreaming members

        public void Encode(BinaryStream stream)
        {
            // Write the header, and let all the implementations stating what
            // they implement.
            stream.Write(ErrorCode);

            if (this.Data == null)
            {
                // A null Data array is sent as length 0 with no bytes after it.
                stream.Write(0);
            }
            else
            {
                stream.Write(this.Data.Length);
                stream.Write(this.Data, 0, this.Data.Length);
            }
        }

        public void Decode(BinaryStream stream)
        {
            // Data is reset so that a zero size leaves it null rather than holding the bytes from
            // an earlier decode.
            this.Data = null;
            int errorCode;
            stream.Read(out errorCode);
            ErrorCode = errorCode;
            stream.Read(out errorCode);
            this.Size = errorCode;
            // Only a positive size allocates a buffer; zero or a negative size leaves Data null.
            if (this.Size > 0)
            {
                byte[] byteData = new byte[errorCode];
                stream.Read(byteData, 0, errorCode);
                this.Data = byteData;
            }
        }

        #endregion // IStreaming members

        #region Public properties

        /// <summary>
        /// Contains the error code, in case the command cannot be executed.
        /// </summary>
        public int ErrorCode { get; set; }

        public long Size { get; set; }

        public byte[] Data { get; set; }

        #endregion // Public properties
    } // GetFeatureBlobAttributeCommandResult
}
