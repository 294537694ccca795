namespace PribeZa.UI
{
    /// <summary>
    /// What showing a page does to the others: nothing, or close every other active page.
    /// </summary>
    public enum UIMode
    {
        DoNothing,
        HideOther,
    }
}
