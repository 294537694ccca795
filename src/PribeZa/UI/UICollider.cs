namespace PribeZa.UI
{
    /// <summary>
    /// Whether a page has a background that blocks the input behind it.
    /// </summary>
    public enum UICollider
    {
        None,
        WithBg,
    }
}
