/// <summary>
/// Fired by PowerManager when the lives state switches between counted and unlimited.
/// </summary>
public class OnPowerStateChanged : BaseEventArgs
{
    public static readonly int EventId = typeof(OnPowerStateChanged).GetHashCode();

    private PowerState m_OldState;
    private PowerState m_NewState;

    public OnPowerStateChanged(PowerState oldState, PowerState newState)
    {
        m_OldState = oldState;
        m_NewState = newState;
    }

    public override int Id
    {
        get { return EventId; }
    }

    public PowerState NewState
    {
        get { return m_NewState; }
    }
}
