using System.Collections.Generic;

namespace FruitGarden
{
    /// <summary>
    /// One level as stored in Resources/Levels/N.json (N the level number).
    /// </summary>
    public class LevelData
    {
        public int level;
        public bool bossLevel;
        public int colorLimit;
        public List<GenData> genList;
        public List<TargetData> targetList;
        public int star1;
        public int star2;
        public int star3;

        /// <summary>
        /// Rows of cells, top row first. A cell lists its pieces (cover, middle, floor in any
        /// order); a cell without a middle piece gets a random one; a null cell has no square.
        /// </summary>
        public List<List<List<BaseItemData>>> board;

        public LevelGuideData guide;
    }

    /// <summary>
    /// The message body that carries a level.
    /// </summary>
    public class LevelInfo
    {
        public LevelData data;

        public LevelInfo(LevelData data)
        {
            this.data = data;
        }
    }

    /// <summary>
    /// Score and goals left of the level being played.
    /// </summary>
    public class GameData
    {
        public int totalScore;
        public List<int> targetCounts = new List<int>();

        public GameData(LevelData data)
        {
            if (data.targetList != null)
            {
                foreach (TargetData target in data.targetList)
                {
                    targetCounts.Add(target.count);
                }
            }
        }
    }
}
