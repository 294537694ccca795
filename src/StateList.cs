/// <summary>
/// The states of a login reward cell: a past day, a day to come, today's.
/// </summary>
public static class StateList
{
    public const int DISABLE = 0;
    public const int DEFAULT = 1;
    public const int FINISH = 2;
}
