/// <summary>
/// Fired by PowerManager each second while lives refill: the seconds until the next life.
/// </summary>
public class OnPowerTimerChanged : BaseEventArgs
{
    public static readonly int EventId = typeof(OnPowerTimerChanged).GetHashCode();

    private int m_LeftSecond;

    public OnPowerTimerChanged(int leftSecond)
    {
        m_LeftSecond = leftSecond;
    }

    public override int Id
    {
        get { return EventId; }
    }

    public int LeftSecond
    {
        get { return m_LeftSecond; }
    }

    /// <summary>
    /// Whole minutes of LeftSecond: 125 gives 2.
    /// </summary>
    public int Minute
    {
        get { return m_LeftSecond / 60; }
    }

    /// <summary>
    /// Seconds past the whole minutes: 125 gives 5.
    /// </summary>
    public int Second
    {
        get { return m_LeftSecond % 60; }
    }
}
