namespace FruitGarden
{
    /// <summary>
    /// One entry of Resources/Config/ItemConfig.json (keyed by item data id).
    /// </summary>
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
