namespace PribeZa.UI
{
    // The layer of TTUIRoot a page's view goes under: Normal pages, Fixed bars, PopUp windows on top.
    public enum UIType
    {
        Normal,
        Fixed,
        PopUp,
    }
}
