/*
 * Holds an int count of invalid features and an error code, written in that order and read back in
 * the same order. The constructor sets SUCCESS and leaves InvalidFeatures at 0.
 */
namespace Cyvovo.Beldalio.Service.Commands
{
    using Cyvovo.Beldalio.Service.Streaming;

    public class ValidateProjectCommandResult : IStreaming, ICommandResult
    {
        public ValidateProjectCommandResult()
        {
            ErrorCode = (int) ErrorCodes.SUCCESS;
        }

        public void Encode(BinaryStream stream)
        {
            stream.Write(InvalidFeatures);
            stream.Write(ErrorCode);
        }

        public void Decode(BinaryStream stream)
        {
            int tmp;
            // tmp is read twice, first for InvalidFeatures and then for ErrorCode, matching the
            // order Encode uses.
            stream.Read(out tmp);
            InvalidFeatures = tmp;
            stream.Read(out tmp);
            ErrorCode = tmp;
        }

        public int InvalidFeatures { get; set; }

        #region ICommandResult properties
        public int ErrorCode { get; set; }
        #endregion
    }
}
