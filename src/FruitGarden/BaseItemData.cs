using System.Collections.Generic;

namespace FruitGarden
{
    /// <summary>
    /// Piece data as the level files and the code hand it around; GenData (a weighted piece for
    /// random filling) and TargetData (a level goal) carry it.
    /// </summary>
    public class BaseItemData
    {
        public int id;
        public int color;
        public int hp = 1;

        public BaseItemData()
        {
        }

        public BaseItemData(int id, int color, int hp)
        {
            this.id = id;
            this.color = color;
            this.hp = hp;
        }

        public BaseItemData(BaseItemData other)
        {
            id = other.id;
            color = other.color;
            hp = other.hp;
        }
    }

    /// <summary>
    /// A piece and its weight (out of 100) for ItemRandomCreator.
    /// </summary>
    public class GenData
    {
        public BaseItemData itemData;
        public int Probability;
    }

    /// <summary>
    /// A level goal: clear count pieces like itemData.
    /// </summary>
    public class TargetData
    {
        public BaseItemData itemData;
        public int count;
    }
}
