/*
 * Holds the reply to the template-registration query: an error code and a registered flag, written
 * and read in that order so a round trip through BinaryStream restores both.
 */
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    public class IsTaskTemplateRegisteredCommandResult : ICommandResult
    {
        #region API
        /// <summary>
        /// The <see cref="ErrorCodes"/> result of the command execution.
        /// </summary>
        public int ErrorCode { get; set; }

        /// <summary>
        /// Stays false until set or decoded.
        /// </summary>
        public bool IsRegistered { get; set; }

        public void Encode(BinaryStream stream)
        {
            stream.Write(this.ErrorCode);
            stream.Write(this.IsRegistered);
        }

        public void Decode(BinaryStream stream)
        {
            int i;
            stream.Read(out i);
            this.ErrorCode = i;
            bool b;
            stream.Read(out b);
            this.IsRegistered = b;
        }
        #endregion
    }
}
