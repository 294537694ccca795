namespace PribeZa.UI
{
    // Whether a page has a background that blocks the input behind it.
    public enum UICollider
    {
        None,
        WithBg,
    }
}
