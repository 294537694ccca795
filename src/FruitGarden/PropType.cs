namespace FruitGarden
{
    /// <summary>
    /// The props the player owns and uses on the board.
    /// </summary>
    public enum PropType
    {
        HAMMER,
        CROSS,
        COLORFUL,
    }
}
