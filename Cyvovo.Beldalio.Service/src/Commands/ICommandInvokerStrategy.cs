namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// Sends a command and fills its result; false when the command could not be sent or answered.
    /// </summary>
    public interface ICommandInvokerStrategy
    {
        bool Invoke(ICommand commandToInvoke);
    }
}
