// A receiver of messages, registered with Controller.Instance.RegisterViewCommand.
public interface IView
{
    void OnMessage(IMessage message);
}
