namespace AdjustTapper
{
    /// <summary>
    /// How an analytics event is counted: a plain event or one carrying revenue.
    /// </summary>
    public enum MarkType
    {
        Event,
        Revenue,
    }
}
