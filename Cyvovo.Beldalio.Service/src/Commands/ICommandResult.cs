namespace Cyvovo.Beldalio.Service.Commands
{
    using Cyvovo.Beldalio.Service.Streaming;

    /// <summary>
    /// The result of a command; every result starts with its error code.
    /// </summary>
    public interface ICommandResult : IStreaming
    {
        int ErrorCode { get; set; }
    }
}
