// A MonoBehaviour that receives the messages it registers for with Controller.Instance.
public class View : Base, IView
{
    public virtual void OnMessage(IMessage message)
    {
    }
}
