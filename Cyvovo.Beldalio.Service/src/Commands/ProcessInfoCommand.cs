namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// Holds the kinds of process information a log entry can carry.
    /// </summary>
    public class ProcessInfoCommand
    {
        public enum ProcessInfoType : uint
        {
            Inf = 0
        }
    }
}
