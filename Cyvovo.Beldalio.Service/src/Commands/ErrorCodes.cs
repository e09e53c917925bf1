namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// Error codes the results set as their ErrorCode.
    /// </summary>
    public enum ErrorCodes
    {
        OK = 0,
        SUCCESS = 0,
        ERROR = -1,
        GENERAL_FAILURE = -1,
        COMMAND_RESULT_DEFAULT_VALUE = -100
    }

    /// <summary>
    /// Error codes of the results nested in command files.
    /// </summary>
    public enum ResultErrorCodes
    {
        OK = 0,
        ERROR = -1
    }
}
