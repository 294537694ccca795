/*
 * Drives the login reward panel: it holds one LoginRewardInfo per day and the LoginRewardItem
 * slots found under root. Days are 1-based. Lookups past the end of rewardInfos wrap with a
 * modulo, so the rewards cycle. SetIndex marks the slots before, at and after a day, and
 * IssueRewards turns a day's rewards into RewardItems, optionally doubles them, adds them through
 * InitScript, may show the reward page and records the claim. Initialized has to run before the
 * slot methods, so the context menu methods call it themselves.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LoginRewardManager : MonoBehaviour
{
    [SerializeField]
    private Transform root;
    [SerializeField]
    private LoginRewardInfo[] rewardInfos;
    private LoginRewardItem[] rewardItems;
    [SerializeField]
    private Transform effect_glow;

    public int currentIndex = 0;

    private void Awake()
    {
        Initialized();
    }

    private void Initialized()
    {
        if (root == null)
        {
            root = transform;
        }
        // GetComponentsInChildren includes root itself and lists items in hierarchy order, which
        // is the order that slot indices use.
        rewardItems = root.GetComponentsInChildren<LoginRewardItem>();
        LoginRewardItem.effect_glow = effect_glow.gameObject;
    }

    public LoginRewardItem getLoginRewardItem(int index)
    {
        // Day 1 maps to index 0. With 7 infos, day 10 gives 9, which wraps to 2. Day 0 or below
        // gives a negative index and returns null. The wrap uses rewardInfos.Length but bounds
        // against rewardItems.
        index = index - 1;
        if(index >= rewardInfos.Length)
        {
            index = index % rewardInfos.Length;
        }
        if (index >= 0 && index < rewardItems.Length)
        {
            return rewardItems[index];
        }
        return null;
    }

    public LoginRewardInfo getLoginRewardInfo(int index)
    {
        index = index - 1;
        if (index >= rewardInfos.Length)
        {
            index = index % rewardInfos.Length;
        }
        if (index >= 0 && index < rewardInfos.Length)
        {
            return rewardInfos[index];
        }
        return null;
    }

    [ContextMenu("SetDatas")]
    private void SetRewardItems()
    {
        if (rewardInfos != null)
        {
            // Initialized is called here because a context menu action can run outside play mode,
            // before Awake.
            Initialized();
            for (int i = 0; i < rewardInfos.Length; i++)
            {
                LoginRewardInfo info = rewardInfos[i];
                // Each info goes to the slot given by its own theDay, not by its position in the
                // array. A theDay above the slot count is skipped.
                if (info.theDay - 1 < rewardItems.Length)
                {
                    LoginRewardItem item = rewardItems[info.theDay - 1];
                    item.SetInfo(info);
                }              
            }
        }
    }

    [ContextMenu("SetNext")]
    private void SetIndex()
    {
        Initialized();
        
        // Here currentIndex is already 0-based and wraps at rewardInfos.Length. With 7 infos, 7
        // becomes 0.
        if(currentIndex >= rewardInfos.Length)
        {
            currentIndex = currentIndex % rewardInfos.Length;
        }
     
           
        

        for (int i = 0; i < rewardItems.Length; i++)
        {
            if(i == currentIndex)
            {
                rewardItems[i].SetState(StateList.FINISH);
                continue;
            }
            if (i < currentIndex)
            {
                rewardItems[i].SetState(StateList.DISABLE);
                continue;
            }
            if (i > currentIndex)
            {
                rewardItems[i].SetState(StateList.DEFAULT);
                continue;
            }
        }
        // The increment makes each SetNext call move the finished mark one slot forward.
        currentIndex = currentIndex + 1;

    }

    public void SetIndex(int index)
    {
        // Day 3 gives 2: slots 0 and 1 are DISABLE, slot 2 is FINISH and the rest are DEFAULT.
        // Afterwards currentIndex is 3, the 1-based day.
        currentIndex = index - 1;

        if (currentIndex >= rewardInfos.Length)
        {
            currentIndex = currentIndex % rewardInfos.Length;
        }

        for (int i = 0; i < rewardItems.Length; i++)
        {
            if (i == currentIndex)
            {
                rewardItems[i].SetState(StateList.FINISH);
                continue;
            }
            if (i < currentIndex)
            {
                rewardItems[i].SetState(StateList.DISABLE);
                continue;
            }
            if (i > currentIndex)
            {
                rewardItems[i].SetState(StateList.DEFAULT);
                continue;
            }
        }
        currentIndex = currentIndex + 1;
    }


    ///
    ///登录奖励发放，通过登录的天数(>=1),是否双倍领取，展示界面是否弹出
    ///
    public void IssueRewards(int index, bool doubleR, bool showView)
    {
        // The day maps to an index the same way as in getLoginRewardInfo. For a day below 1
        // nothing is granted and no claim is recorded.
        index = index - 1;
        if (index >= rewardInfos.Length)
        {
            index = index % rewardInfos.Length;
        }
        if (index >= 0 && index < rewardInfos.Length)
        {

            LoginRewardInfo info = rewardInfos[index];
            List<RewardItem> itemlist = RewardInfo2Item(info.rewards);

            if (doubleR)
            {
                foreach (var reward in itemlist)
                {
                    // Counts are doubled on the new RewardItems, so the serialized rewardInfos
                    // keep their counts.
                    reward.count *= 2;
                }
            }

            RewardItemLogic(itemlist);

            if (showView)
            {
                RewardItemView(itemlist);
            }

            // The claim is recorded with the current local time after the rewards have been
            // granted.
            InitScript.SetContinueLoginRewardGot(System.DateTime.Now, true);
        }
    }

    public List<RewardItem> RewardInfo2Item(RewardInfo[] info)
    {
        List<RewardItem> items = new List<RewardItem>();
        for (int i = 0; i < info.Length; i++)
        {
            RewardItem it = null;
            // Only coins, hammer, cross and colorful are recognized. Any other ID is dropped from
            // the list.
            switch (info[i].rewardID)
            {
                case "coins":
                    it = new RewardItem(RewardType.Coin, info[i].rewardCount);
                    break;

                case "hammer":
                    it = new RewardItem(RewardType.Hammer, info[i].rewardCount);
                    break;

                case "cross":
                    it = new RewardItem(RewardType.Cross, info[i].rewardCount);
                    break;

                case "colorful":
                    it = new RewardItem(RewardType.Colorful, info[i].rewardCount);
                    break;
            }
            if (it != null)
            {
                items.Add(it);
            }
        }
        return items;
    }

    ///
    /// 发放物品后端数据操作
    ///
    void RewardItemLogic(List<RewardItem> rewardList)
    {
        // Coins go to the coin count and the three prop types go to InitScript.AddProp. Any other
        // type is ignored.
        if (rewardList.Count > 0)
        {
            for (int i = 0; i < rewardList.Count; i++)
            {
                RewardItem item = rewardList[i];
                switch (item.type)
                {
                    case RewardType.Coin:
                        InitScript.AddCoinsCount(item.count);
                        break;
                    case RewardType.Hammer:
                        InitScript.AddProp(FruitGarden.PropType.HAMMER, item.count);
                        break;
                    case RewardType.Cross:
                        InitScript.AddProp(FruitGarden.PropType.CROSS, item.count);
                        break;
                    case RewardType.Colorful:
                        InitScript.AddProp(FruitGarden.PropType.COLORFUL, item.count);
                        break;
                }
            }
        }
    }
    void RewardItemView(List<RewardItem> itemlist)
    {       
        // The page is shown first, and then the messages carry it the reward list and a coin
        // change notice.
        PribeZa.UI.TTUIPage.ShowPage<PribeZa.UI.GetPropPage>();
        AppFacade.Instance.SendMessageCommand("GET_REWARD_ITEM", itemlist);
        AppFacade.Instance.SendMessageCommand("COINS_CHANGE", null);
    }
}
