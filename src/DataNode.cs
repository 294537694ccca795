/// <summary>
/// Values handed from one page to the next.
/// </summary>
public static class DataNode
{
    /// <summary>
    /// The level the level select page shows and starts.
    /// </summary>
    public static int CurrentSelectLevel = 1;
}
