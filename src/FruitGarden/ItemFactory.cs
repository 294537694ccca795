using System.Collections.Generic;
using UnityEngine;

namespace FruitGarden
{
    /// <summary>
    /// Makes board pieces from their data (view from ItemConfig) and keeps released ones for reuse.
    /// </summary>
    public class ItemFactory : MonoBehaviour
    {
        private static ItemFactory instance;

        private Dictionary<int, List<GameObject>> pool = new Dictionary<int, List<GameObject>>();

        /// <summary>
        /// Created on first use on its own object, which also holds the released pieces.
        /// </summary>
        public static ItemFactory Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GameObject("ItemFactory").AddComponent<ItemFactory>();
                }
                return instance;
            }
        }

        private static ItemConfig GetConfig(int id)
        {
            return AppFacade.Instance.GetManager<DataManager>("DataManager").ItemConfigs[id.ToString()];
        }

        private static GameObject GetView(int id)
        {
            return Resources.Load<GameObject>(GetConfig(id).path);
        }

        public Item CreateItem(BaseItemData data)
        {
            ItemConfig config = GetConfig(data.id);

            GameObject go = null;
            List<GameObject> list;
            if (pool.TryGetValue(data.id, out list))
            {
                // Pieces destroyed with their board while in flight may have been pooled.
                while (go == null && list.Count > 0)
                {
                    go = list[list.Count - 1];
                    list.RemoveAt(list.Count - 1);
                }
            }

            if (go == null)
            {
                go = Object.Instantiate(Resources.Load<GameObject>(config.path), transform);
            }
            else
            {
                go.SetActive(true);
            }

            Item item = go.GetComponent<Item>();
            item.transform.localScale = item.originalScale;
            item.ResetItem();
            item.square = null;
            item.destroying = false;
            item.tweening = false;
            item.SetItemData(new BaseItemData(data));
            item.color = data.color;
            item.life = data.hp;
            item.maxLife = config.maxLife;
            item.kinds = config.kinds;
            item.Refresh();
            return item;
        }

        public void Release(int id, GameObject go)
        {
            List<GameObject> list;
            if (!pool.TryGetValue(id, out list))
            {
                list = new List<GameObject>();
                pool[id] = list;
            }

            go.SetActive(false);
            go.transform.SetParent(transform);
            list.Add(go);
        }

        /// <summary>
        /// The sprite the item's view holds for this colour.
        /// </summary>
        public Sprite GetItemSprite(int id, int color)
        {
            return GetView(id).GetComponent<Item>().itemSprites[color];
        }
    }
}
