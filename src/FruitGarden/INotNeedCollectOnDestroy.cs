// Marker: a piece whose destroy is not counted by LevelManager.AddItemDestroyData (it counts its
// goal itself).
namespace FruitGarden
{
    public interface INotNeedCollectOnDestroy
    {
    }
}
