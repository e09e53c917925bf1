namespace Cyvovo.Beldalio.Service.Commands
{
    using Streaming;

    /// <summary>
    /// Result of the associated-features lookup; carries only an error code.
    /// </summary>
    public class GetFeaturesAssociatedToFeatureCommandResult : ICommandResult
    {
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

        public int ErrorCode { get; set; }
    }
}
