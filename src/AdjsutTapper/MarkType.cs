namespace AdjsutTapper
{
    // How an analytics event is counted: a plain event or one carrying revenue.
    public enum MarkType
    {
        Event,
        Revenue,
    }
}
