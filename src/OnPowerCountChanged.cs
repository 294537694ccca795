/// <summary>
/// Fired by PowerManager when the number of lives changes.
/// </summary>
public class OnPowerCountChanged : BaseEventArgs
{
    public static readonly int EventId = typeof(OnPowerCountChanged).GetHashCode();

    private int m_PowerCount;

    public OnPowerCountChanged(int count)
    {
        m_PowerCount = count;
    }

    public override int Id
    {
        get { return EventId; }
    }

    public int PowerCount
    {
        get { return m_PowerCount; }
    }
}
