/*
 * Builds a weighted pool of at most 100 item-data slots and picks from it uniformly, so an entry's
 * slot count is its percent chance. Configured GenData entries take slots first, in list order,
 * until 100 are used. CreateDefaultData then spreads the remaining slots evenly over match colours
 * below colorLimit that no entry claimed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FruitGarden
{
	public class ItemRandomCreator
	{
		private List<GenData> genList;
		private int colorLimit = 0;

		private List<int> colorFlag;
		private List<BaseItemData> probabilityMap;

        /// <summary>
        /// One plain MATCH item per colour 0 to 5, shared by every instance and indexed by colour
        /// when filling the default slots.
        /// </summary>
        private static BaseItemData[] itemDatas;

        static ItemRandomCreator()
        {
            itemDatas = new BaseItemData[6];

            for (int i = 0; i < itemDatas.Length; i++)
            {
                itemDatas[i] = new BaseItemData((int)ItemType.MATCH, i, 1);
            }
        }

		public ItemRandomCreator(List<GenData> genList, int colorLimit)
		{
			this.genList = genList;
			this.colorLimit = colorLimit;
			colorFlag = new List<int>();
			probabilityMap = new List<BaseItemData>();

            InitGenData();
		}

		private void InitGenData()
		{
			int remain = 100;
            colorFlag.Clear();
            probabilityMap.Clear();

            if (genList != null)
			{
				for (int i = 0; i < genList.Count; i++)
				{
					var gen = genList[i];
					var item = new BaseItemData(gen.itemData);
					// Match entries at or above colorLimit are dropped. The others mark their
					// colour as claimed even when their probability adds no slots, which keeps
					// that colour out of the default fill.
					if (gen.itemData.id == (int)ItemType.MATCH)
					{
						if (gen.itemData.color >= colorLimit)
                            continue;

                        if (!colorFlag.Contains(gen.itemData.color))
                            colorFlag.Add(gen.itemData.color);
					}

					if (remain >= gen.Probability && gen.Probability > 0)
					{
						remain -= gen.Probability;
						for (int x = 0; x < gen.Probability; x++)
						{
							probabilityMap.Add(item);
						}
					}
					else if (remain < gen.Probability && remain > 0)
					{
						// An entry larger than what is left is cut to fit: with remain 20 and
						// probability 35, it adds 20 slots and closes the pool.
						for (int x = 0; x < remain; x++)
						{
							probabilityMap.Add(item);
						}

						remain = 0;
					}
				}
			}

			CreateDefaultData(remain);
		}

		private void CreateDefaultData(int remain)
		{
			if (genList == null)
            {
                genList = new List<GenData>();
            }

            var itemNum = 0;
			var unFlagColorCount = (colorLimit - colorFlag.Count);
			if (unFlagColorCount > 0)
			{
				// For example, colorLimit 5 with colour 2 claimed at 30 leaves remain 70 over 4
				// colours, giving 17 each; the leftover 2 go to colours 0 and 1.
				itemNum = Mathf.FloorToInt((float)remain / unFlagColorCount);
			}
			else
			{
				itemNum = Mathf.FloorToInt((float)remain / colorLimit);
			}

			// The remainder of the even split goes one slot each to the first of the colours it was
			// divided among, so the list holds 100 entries.
			int leftover = unFlagColorCount > 0 ? remain % unFlagColorCount : remain % colorLimit;

			for (int i = 0; i < colorLimit; i++)
			{
				if (colorFlag.Contains(i))
					continue;

				for (int x = 0; x < itemNum; x++)
				{
                    probabilityMap.Add(itemDatas[i]);
				}
			}

            if (leftover > 0)
            {
                for (int i = 0; i < colorLimit && leftover > 0; i++)
                {
                    if (unFlagColorCount > 0 && colorFlag.Contains(i))
                        continue;
                    probabilityMap.Add(itemDatas[i]);
                    leftover--;
                }
            }
		}

		public BaseItemData GetRandomItemData()
		{
			var index = UnityEngine.Random.Range(0, probabilityMap.Count);
			return probabilityMap[index];
		}
	}
}
