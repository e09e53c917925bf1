namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// Request for cross sections of a task's result. It has the members and the wire form of
    /// GetSectionCommand under its own command id.
    /// </summary>
    public class GetSectionFromResultCommand : GetSectionCommand
    {
        public GetSectionFromResultCommand() : base(new GetSectionFromResultCommandResult())
        {
        }

        public override CommandIds CommandId
        {
            get { return CommandIds.GET_SECTION_FROM_RESULT; }
        }
    }

    /// <summary>
    /// The sections computed from a task's result, in the form of GetSectionCommandResult.
    /// </summary>
    public class GetSectionFromResultCommandResult : GetSectionCommandResult
    {
    }
}
