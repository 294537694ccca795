/// <summary>
/// A command registered with AppFacade.RegisterCommand; a new instance runs for each message of its
/// name.
/// </summary>
public interface ICommand
{
    void Execute(IMessage message);
}
