namespace PribeZa.UI
{
    // What showing a page does to the others: nothing, or close every other active page.
    public enum UIMode
    {
        DoNothing,
        HideOther,
    }
}
