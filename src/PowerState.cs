/// <summary>
/// The lives state: counted lives (Normal, also called Limit) or an unlimited period.
/// </summary>
public enum PowerState
{
    Normal,
    UnLimit,
    Limit = Normal,
}
