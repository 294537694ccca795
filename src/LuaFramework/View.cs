/// <summary>
/// A MonoBehaviour that receives the messages it registers for with Controller.Instance.
/// </summary>
public class View : Base, IView
{
    public virtual void OnMessage(IMessage message)
    {
    }
}
