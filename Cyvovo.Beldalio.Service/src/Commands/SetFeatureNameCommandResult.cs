/*
 * Holds the single error code returned for a rename request, written and read as one int.
 */
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    public class SetFeatureNameCommandResult : ICommandResult
    {
        #region API/SPI
        public SetFeatureNameCommandResult()
        {
            // Starts at -100 and keeps that value until Decode or a caller overwrites it.
            ErrorCode = -100;
        }

        public void Encode(BinaryStream stream)
        {
            stream.Write(ErrorCode);
        }

        public void Decode(BinaryStream stream)
        {
            int i;
            stream.Read(out i);
            ErrorCode = i;
        }

        /// <summary>
        /// The ErrorCode result of the command execution.
        /// </summary>
        public int ErrorCode { get; set; }
        #endregion
    }
}
