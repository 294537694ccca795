namespace FruitGarden
{
    // The props the player owns and uses on the board.
    public enum PropType
    {
        HAMMER,
        CROSS,
        COLORFUL,
    }
}
