/// <summary>
/// Fired by PowerManager each second of an unlimited-lives period: the seconds left.
/// </summary>
public class OnUnLimitTimerChanged : BaseEventArgs
{
    public static readonly int EventId = typeof(OnUnLimitTimerChanged).GetHashCode();

    private int m_LeftSecond;

    public OnUnLimitTimerChanged(int leftSecond)
    {
        m_LeftSecond = leftSecond;
    }

    public override int Id
    {
        get { return EventId; }
    }

    /// <summary>
    /// Whole hours left: 3725 seconds gives 1.
    /// </summary>
    public int Hour
    {
        get { return m_LeftSecond / 3600; }
    }

    /// <summary>
    /// Minutes past the whole hours: 3725 seconds gives 2.
    /// </summary>
    public int Minute
    {
        get { return m_LeftSecond % 3600 / 60; }
    }

    /// <summary>
    /// Seconds past the whole minutes: 3725 seconds gives 5.
    /// </summary>
    public int Second
    {
        get { return m_LeftSecond % 60; }
    }
}
