/*
 * Holds leaderboard rows and shows them in a looping scroll list. RankItemData sorts by score,
 * highest first, and CombineData merges the player's latest result into a sorted list without
 * changing the length of a non-empty list, then renumbers ranks from 1. RankItem fills one row
 * from a RankItemData, swapping the rank text for a medal image in the top three, and gives each
 * player a head image index that is kept once chosen.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class RankItemData : IComparable<RankItemData>
{
    public string userName;
    /// <summary>
    /// Rank and score are kept as text; CombineData and CompareTo parse score as an integer.
    /// </summary>
    public string rank;
    public string score;
	public string imageUrl;
    public string playerId;

    public static List<RankItemData> CombineData(List<RankItemData> dataList, RankItemData other)
    {
        // A score that fails to parse lands in the catch, which returns the list as it stands:
        // possibly already sorted, but without the new entry or renumbered ranks.
        try
        {
			
			// An empty list takes the entry as a missing one does: there is no lowest row to beat.
			if (dataList == null || dataList.Count == 0)
			{
                //数据集为null,
				if (other == null)
				{
                    //数据集与待比较的数据同时为null
					return dataList;
				}
				return new List<RankItemData>(){ other };
			}
			
			if (other == null)
			{
                return dataList;
			}
			
			dataList.Sort();
			
			// Sorting puts the lowest score last, so lastScore is the row a newcomer must beat.
			var score = int.Parse(other.score);
			var lastScore = int.Parse(dataList[dataList.Count - 1].score);
			
			RankItemData myDataInList = null;
			for (var i = 0; i < dataList.Count; i++)
			{
				var item = dataList[i];
				if (item.playerId == other.playerId)
				{
					myDataInList = item;
					break;
				}
			}
			
			// A player already listed is replaced only by a higher score; otherwise other takes
			// the stored better score.
			if (myDataInList != null)
			{
                var score2 = int.Parse(myDataInList.score);
                if (score > score2)
                {
					//分数变数据集中存在更高的,应该从集合中删除旧的,插入新的数据,重新排序
					dataList.Remove(myDataInList);
                    dataList.Add(other);
                    dataList.Sort();
                }
                else
                {
                    other.score = myDataInList.score;
                }
            }
            else
            {
                //本次测试分数没有排进前10名或者破我的纪录,弹出排行最低一名的跟当前这个比较分数;
                if (score > lastScore)
                {
                    // With scores 900, 500, 300 and a newcomer at 400, the 300 row is dropped and
                    // the list becomes 900, 500, 400, ranking the newcomer 3. A tie with the last
                    // row does not enter.
                    dataList.RemoveAt(dataList.Count - 1);
                    dataList.Add(other);
                    dataList.Sort();
                }
            }
            
			// Ranks follow position, so equal scores still get different ranks.
			for (var i = 0; i < dataList.Count; i++)
			{
				dataList[i].rank = (i + 1).ToString();
			}
			
			// A listed `other` keeps its new rank; otherwise it takes its old row's rank. When the
			// player was neither listed nor entered now, other.rank stays unchanged.
			if (!dataList.Contains(other) && myDataInList != null)
				other.rank = myDataInList.rank;
			
            return dataList;
        }
        catch (Exception)
        {
            return dataList;
        }
    }

    // 返回 -1 大于 other, 返回 0 相等, 返回 1 小于 other
    public int CompareTo(RankItemData other)
    {
        int a, b;
        var result1 = int.TryParse(score, out a);
        var result2 = int.TryParse(other.score, out b);

        //both are int
        if (result1 && result2)
        {
            // Numeric order is reversed so List.Sort puts higher scores first: 500 against 300
            // gives -1.
            if (a < b)
            {
                return 1;
            }
            else if (a == b)
            {
                return 0;
            }
            else
            {
                return -1;
            }
        }

        // current is not int, other is int
        if (!result1 && result2)
        {
            // Rows whose score is not a number sort after numeric ones; two non-numeric scores
            // count as equal.
            return 1;
        }

        // current is int, other is not
        if (result1 && !result2)
        {
            return -1;
        }

        //jst for default
        return 0;
    }
}

/// <summary>
/// Row view for LoopScrollView; OnUpdate receives the row's data as userdata.
/// </summary>
public class RankItem : MonoBehaviour, LoopScrollView.UILoopItem
{


    [SerializeField]
    Text rank;
    [SerializeField]
    Text userName;
    [SerializeField]
    Image userImage;
    [SerializeField]
    Text score;
	[SerializeField] RectTransform scoreImageRoot;

    [HideInInspector]
    public List<RankItemData> DataList;

    public int index
    {
        get;
        private set;
    }

    public void OnIndex()
    {
    }

    public void SetData(RankItemData data)
    {
        // A null row leaves whatever the view last showed.
        if (data == null)
        {
            return;
        }

        rank.text = data.rank;
        userName.text = data.userName;
        score.text = data.score;
		rank.gameObject.SetActive(true);
		scoreImageRoot.gameObject.SetActive(false);
		// Ranks 1 to 3 hide the rank text and show the child of scoreImageRoot named after the
		// rank; a negative rank shows a dash; any other text, numeric or not, stays as given.
		var r = 0;
		if (int.TryParse(data.rank, out r))
		{
			if (r >= 1 && r <= 3)
			{
				scoreImageRoot.gameObject.SetActive(true);
                rank.gameObject.SetActive(false);
                for (var i = 1; i <= 3; i++)
				{
                    scoreImageRoot.Find(i.ToString()).gameObject.SetActive(i == r);
                }
			} else if (r < 0)
			{
				rank.text = "-";
			}
		}
    }

    public void SetPlayerName(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return;
        }
        userName.text = name;
    }

    public void SetImageSprite(Sprite sprite)
    {
        if (sprite == null)
        {
            return;
        }

        userImage.overrideSprite = sprite;
    }

    public void OnUpdate(int index, GameObject item, object userdata)
    {
        this.index = index;

        var data = userdata as RankItemData;

        SetData(data);
        // A stored index outside the available head images is replaced by a random one and saved
        // under the player id, so that player keeps the same picture on later updates.
        var imageIndex = InitScript.GetPlayerHeadImageIndex(data.playerId);
		if (imageIndex < 0 || imageIndex >= HeadImage.main.HeadImageCount) {
			imageIndex = UnityEngine.Random.Range(0,HeadImage.main.HeadImageCount);
			InitScript.SetPlayerHeadImageIndex(data.playerId, imageIndex);
		}
		SetImageSprite(HeadImage.main.GetSpriteByIndex(imageIndex));
    }
}
