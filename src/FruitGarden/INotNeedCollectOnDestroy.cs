namespace FruitGarden
{
    /// <summary>
    /// Marker: a piece whose destroy is not counted by LevelManager.AddItemDestroyData (it counts
    /// its goal itself).
    /// </summary>
    public interface INotNeedCollectOnDestroy
    {
    }
}
