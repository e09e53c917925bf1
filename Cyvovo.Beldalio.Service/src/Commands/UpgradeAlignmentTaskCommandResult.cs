/*
 * Carries a single int error code, which is the only field written and read. The constructor sets
 * SUCCESS, so a result that is never decoded or changed reports success.
 */
namespace Cyvovo.Beldalio.Service.Commands
{
    using Cyvovo.Beldalio.Service.Streaming;

    public class UpgradeAlignmentTaskCommandResult : IStreaming, ICommandResult
    {
        public UpgradeAlignmentTaskCommandResult()
        {
            ErrorCode = (int)ErrorCodes.SUCCESS;      
        }
    
        public void Encode(BinaryStream stream)
        {
            stream.Write(ErrorCode);
        }

        public void Decode(BinaryStream stream)
        {
            int tmp;
            stream.Read(out tmp);
            ErrorCode = tmp;     
        }

        #region ICommandResult properties

        public int ErrorCode {get; set;}

        #endregion
    }
}
