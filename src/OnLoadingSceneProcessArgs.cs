/// <summary>
/// Event arguments that carry a loading process value. Every instance shares one Id, taken from the
/// type's hash code, which LoadingSence subscribes with.
/// </summary>
public class OnLoadingSceneProcessArgs : BaseEventArgs
{
    public static readonly int EventId = typeof(OnLoadingSceneProcessArgs).GetHashCode();

    private float m_Process;

    public OnLoadingSceneProcessArgs(float process)
    {
        m_Process = process;
    }

    public override int Id
    {
        get
        {
            return EventId;
        }
    }

    public float Process
    {
        get
        {
            return m_Process;
        }
    }
}
