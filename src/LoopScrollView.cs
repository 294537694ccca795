using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scrolling list the level list and the rank page use: one copy of the item view per entry,
/// laid out top to bottom under the list's "content" child.
/// </summary>
public class LoopScrollView : MonoBehaviour
{
    /// <summary>
    /// Implemented by the components on an item view's root; they get their entry and the scroll.
    /// </summary>
    public interface UILoopItem
    {
        int index { get; }
        void OnUpdate(int index, GameObject item, object userdata);
        void OnIndex();
    }

    /// <summary>
    /// Height of one item; item i sits i * itemSize below the top of the content.
    /// </summary>
    [SerializeField]
    private float itemSize = 100f;

    private RectTransform content;
    private List<GameObject> items = new List<GameObject>();

    void Awake()
    {
        content = transform.Find("content") as RectTransform;
    }

    /// <summary>
    /// Shows one item per entry of datas, reusing the copies made before; copies are named after
    /// the view and their 1-based place, e.g. "LevelPage1".
    /// </summary>
    public void SetData(GameObject itemView, IList datas)
    {
        while (items.Count > datas.Count)
        {
            Destroy(items[items.Count - 1]);
            items.RemoveAt(items.Count - 1);
        }
        while (items.Count < datas.Count)
        {
            GameObject copy = Instantiate(itemView, content);
            copy.name = itemView.name + (items.Count + 1);
            copy.transform.localScale = Vector3.one;
            (copy.transform as RectTransform).anchoredPosition = new Vector2(0, -itemSize * items.Count);
            items.Add(copy);
        }
        for (int i = 0; i < items.Count; i++)
        {
            foreach (UILoopItem loopItem in LoopItems(items[i]))
            {
                loopItem.OnUpdate(i, items[i], datas[i]);
            }
        }
    }

    /// <summary>
    /// Scrolls the content so item index is at the top, and tells that item.
    /// </summary>
    public void ScrollTo(int index)
    {
        content.anchoredPosition = new Vector2(0, itemSize * index);
        foreach (UILoopItem loopItem in LoopItems(items[index]))
        {
            loopItem.OnIndex();
        }
    }

    /// <summary>
    /// The UILoopItem components on the item's root (items may hold others further down).
    /// </summary>
    List<UILoopItem> LoopItems(GameObject item)
    {
        List<UILoopItem> list = new List<UILoopItem>();
        foreach (UILoopItem loopItem in item.GetComponentsInChildren<UILoopItem>())
        {
            if (((Component)loopItem).gameObject == item)
            {
                list.Add(loopItem);
            }
        }
        return list;
    }
}
