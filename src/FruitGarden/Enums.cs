namespace FruitGarden
{
    /// <summary>
    /// Item data ids (BaseItemData.id, the keys of Config/ItemConfig).
    /// </summary>
    public enum ItemType
    {
        MATCH = 0,
        STRIPE = 1,
        ROCKET = 2,
        COLORFUL = 3,
        SHADOW = 4,
        VIRUS = 5,
        CAKE = 6,
        SUDOKU = 7,
        GENERATOR_ITEM = 8,
        JELLY = 9,
        WOODENBOX = 10,
        WOODENBOXFIVE = 11,
        ONE_WAY_ITEM = 12,
        COVER = 13,
        FLOOR = 14,
        BUTTERFLY = 15,
    }

    /// <summary>
    /// MatchItem kinds; kinds 3 is the sudoku.
    /// </summary>
    public enum SpecialItemType
    {
        NONE = 0,
        STRIPE = 1,
        ROCKET = 2,
    }

    /// <summary>
    /// Power-ups the gift box hands to LevelManager.GiftData; the values are item data ids.
    /// </summary>
    public enum CellType
    {
        stripe_horizontal = ItemType.STRIPE,
        stripe_vertical = ItemType.ROCKET,
        colorful = ItemType.COLORFUL,
        bomb = ItemType.SUDOKU,
    }

    public enum CrashType
    {
        NORMAL,
        COLORFUL,
    }

    public enum EliminateType
    {
        SAME_COLOR,
        ROW,
        COLUMN,
        SUDOKU,
    }

    public enum GameState
    {
        HOME_PAGE,
        GAME_LEVEL_PAGE,
        PLAYING,
        TWEENING,
        DESTROYING,
        WIN,
    }

    /// <summary>
    /// Effect view names under Resources/Effects.
    /// </summary>
    public static class EffectName
    {
        public const string SYNTHETISE = "Synthetise";
    }
}
