/*
 * Carries only an int error code, which is the single field written and read. A new result's
 * ErrorCode is 0, since no initializer or constructor sets it.
 */
namespace Cyvovo.Beldalio.Service.Commands
{
    using Streaming;
    
    public class UnregisterTaskTemplateCommandResult : IStreaming, ICommandResult
    {
        #region IStreaming
        
        public void Encode(BinaryStream stream)
        {
            stream.Write(ErrorCode);
        }

        public void Decode(BinaryStream stream)
        {
            int tempValue;
            stream.Read(out tempValue);
            ErrorCode = tempValue;
        }
        
        #endregion
        
        #region Public Properties

        public int ErrorCode { get; set; } 
        
        #endregion 
    }
}
