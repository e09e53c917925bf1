namespace Cyvovo.Beldalio.Service.Commands
{
    using Cyvovo.Beldalio.Service.Streaming;

    /// <summary>
    /// A command that encodes and decodes itself and carries its own result.
    /// </summary>
    public interface ICommand : IStreaming
    {
        void Invoke(ICommandInvokerStrategy invokerStrategy);
        ICommandResult Result { get; }
        CommandIds CommandId { get; }
    }
}
