// One entry of Resources/Config/ItemConfig.json (keyed by item data id).
namespace FruitGarden
{
    public class ItemConfig
    {
        /// <summary>
        /// Resources path of the item's view.
        /// </summary>
        public string path;
        public int kinds;
        public int maxLife;
        public int score;
    }
}
