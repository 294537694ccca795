using System.Collections.Generic;
using FruitGarden;
using UnityEngine;
using UnityEngine.UI;

namespace PribeZa.UI
{
    /// <summary>
    /// Page shown while a level is played: one slot per goal (icon and count left), kept current.
    /// </summary>
    public class GamePlayPage : GamePage
    {
        private GameObject targetObj;
        private List<GameObject> slots = new List<GameObject>();
        private int slotCount;

        public GamePlayPage() : base(UIType.Normal, UIMode.DoNothing, UICollider.None)
        {
        }

        public override void Awake(GameObject go)
        {
            targetObj = transform.Find("Goals/target").gameObject;
            targetObj.SetActive(false);
            // A new view (the old one was destroyed) starts without slots.
            slots.Clear();
        }

        /// <summary>
        /// One slot ("Goals/Goal0", ...) per goal of the level being played, with the goal's icon.
        /// </summary>
        public override void Active()
        {
            base.Active();
            List<TargetData> targets = LevelManager.Instance.data.targetList;
            slotCount = targets.Count;
            for (int i = 0; i < slots.Count; i++)
            {
                slots[i].SetActive(false);
            }
            for (int i = 0; i < slotCount; i++)
            {
                if (i == slots.Count)
                {
                    GameObject slot = Object.Instantiate(targetObj, targetObj.transform.parent);
                    slot.name = "Goal" + i;
                    slots.Add(slot);
                }
                slots[i].SetActive(true);
                BaseItemData itemData = targets[i].itemData;
                slots[i].transform.Find("image").GetComponent<Image>().sprite = ItemFactory.Instance.GetItemSprite(itemData.id, itemData.color);
            }
        }

        /// <summary>
        /// Shows the goals left.
        /// </summary>
        public override void Refresh()
        {
            base.Refresh();
            List<int> counts = LevelManager.Instance.gameData.targetCounts;
            for (int i = 0; i < slotCount; i++)
            {
                slots[i].transform.Find("num").GetComponent<Text>().text = counts[i].ToString();
            }
        }

        /// <summary>
        /// The slot of goal index (it has a child "image"), or null.
        /// </summary>
        public RectTransform GetCollectTargetTrans(int index)
        {
            if (index < 0 || index >= slotCount)
            {
                return null;
            }
            return slots[index].transform as RectTransform;
        }
    }
}
