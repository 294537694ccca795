namespace PribeZa.UI
{
    /// <summary>
    /// The layer of TTUIRoot a page's view goes under: Normal pages, Fixed bars, PopUp windows on top.
    /// </summary>
    public enum UIType
    {
        Normal,
        Fixed,
        PopUp,
    }
}
