/*
 * Holds the single error code returned for an alignment update. It is read and written as one int
 * and starts at -100 until Decode or a caller sets it.
 */
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    public class UpdateReferencedAlignmentCommandResult : ICommandResult
    {
        public UpdateReferencedAlignmentCommandResult()
        {
            ErrorCode = -100;
        }

        #region API/SPI
        public void Decode(BinaryStream stream)
        {
            int i;
            stream.Read(out i);
            ErrorCode = i;
        }

        public void Encode(BinaryStream stream)
        {
            stream.Write(ErrorCode);
        }

        /// <summary>
        /// The <see cref="ErrorCodes"/> result of the command execution.
        /// </summary>
        public int ErrorCode { get; set; }
        #endregion
    }
}
