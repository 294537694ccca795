/// <summary>
/// A receiver of messages, registered with Controller.Instance.RegisterViewCommand.
/// </summary>
public interface IView
{
    void OnMessage(IMessage message);
}
