/*
 * Holds the error code returned after setting locational attributes. It is the only value written
 * and read, as one int, and it starts at 0 because nothing initializes it.
 */
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    public class SetLocationalAttributesCommandResult : ICommandResult
    {
        #region API/SPI
        /// <summary>
        /// The <see cref="ErrorCodes"/> result of the command execution.
        /// </summary>
        public int ErrorCode { get; set; }

        public void Encode(BinaryStream stream)
        {
            stream.Write(this.ErrorCode);
        }

        public void Decode(BinaryStream stream)
        {
            int i;
            stream.Read(out i);
            this.ErrorCode = i;
        }
        #endregion
    }
}
