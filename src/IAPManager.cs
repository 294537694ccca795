/*
 * Keeps a fixed catalogue of in-app products keyed by SKU id and grants their contents once a
 * purchase is handled. Purchase either routes the SKU to the SDK manager or, in the Unity editor,
 * calls HandleCoinsRequest straight away. HandleCoinsRequest updates the pay counters and a
 * per-SKU purchase count kept in PlayerPrefs, sends tracking events, grants coins, ad removal and
 * listed props, and then shows the reward page. The SDK manager reference is set in Start, so
 * calls that reach the SDK need Start to have run first.
 */
using FruitGarden;
using System.Collections.Generic;
using PribeZa.UI;
using UnityEngine;

public class PurchaseData
{
    public string skuid;
    public string skukey;
    public float price;
    public int coins;
    public bool removeAD;
    public bool buyOnlyOnce;
    public List<RewardItem> props;

    /// <summary>
    /// The arguments take coins before price, which is the reverse of the field order, so callers
    /// must pass the integer coin amount third and the float price fourth.
    /// </summary>
    public PurchaseData(string skuid, string skukey, int coins, float price, bool removeAD, bool buyOnlyOnce, List<RewardItem> props = null)
    {
        this.skuid = skuid;
        this.skukey = skukey;
        this.price = price;
        this.coins = coins;
        this.removeAD = removeAD;
        this.props = props;
        this.buyOnlyOnce = buyOnlyOnce;
    }
}

public class IAPManager : Manager
{
    SDKManager m_SDKMgr;
    /// <summary>
    /// Each key equals its entry's skuid, and every lookup in this class goes through this map.
    /// Every entry sets removeAD; only the first two gift entries set buyOnlyOnce.
    /// </summary>
    public static readonly Dictionary<string, PurchaseData> PurchaseDatas = new Dictionary<string, PurchaseData>
    {
        //coins
        {
            "g7_cpar1806001.coins.0099", new PurchaseData(
                "g7_cpar1806001.coins.0099",
                "coins.100",
                100,
                0.99f,
                true,
                false
            )
        },
        {
            "g7_cpar1806001.coins.0499", new PurchaseData(
                "g7_cpar1806001.coins.0499",
                "coins.525",
                525,
                4.99f,
                true,
                false
            )
        },
        {
            "g7_cpar1806001.coins.0999", new PurchaseData(
                "g7_cpar1806001.coins.0999",
                "coins.1100",
                1100,
                9.99f,
                true,
                false
            )
        },
         {
            "g7_cpar1806001.coins.1999", new PurchaseData(
                "g7_cpar1806001.coins.1999",
                "coins.2400",
                2400,
                19.99f,
                true,
                false
            )
        },
        {
            "g7_cpar1806001.coins.3999", new PurchaseData(
                "g7_cpar1806001.coins.3999",
                "coins.5200",
                5200,
                39.99f,
                true,
                false
            )
        },
        {
            "g7_cpar1806001.coins.6999", new PurchaseData(
                "g7_cpar1806001.coins.6999",
                "coins.9800",
                9800,
                69.99f,
                true,
                false
            )
        },
        //gifts
        {
            "g7_cpar1806001.gift.0099", new PurchaseData(
                "g7_cpar1806001.gift.0099",
                "gift.0099",
                300,
                0.99f,
                true,
                true,
                new List<RewardItem>{
                    new RewardItem(RewardType.AllProp, 1),
                    new RewardItem(RewardType.UnLimitPower, 240),
                    new RewardItem(RewardType.RemoveAD, 1),
                }
            )
        },
        {
            "g7_cpar1806001.gift.0999", new PurchaseData(
                "g7_cpar1806001.gift.0999",
                "gift.0999",
                2000,
                9.99f,
                true,
                true,
                new List<RewardItem>{
                    new RewardItem(RewardType.AllProp, 5),
                    new RewardItem(RewardType.UnLimitPower, 240),
                    new RewardItem(RewardType.RemoveAD, 1),
                }
            )
        },
        {
            "g7_cpar1806001.gift.4999", new PurchaseData(
                "g7_cpar1806001.gift.4999",
                "gift.4999",
                11000,
                49.99f,
                true,
                false,
                new List<RewardItem>{
                    new RewardItem(RewardType.AllProp, 20),
                    new RewardItem(RewardType.UnLimitPower, 4320),
                    new RewardItem(RewardType.RemoveAD, 1),
                }
            )
        },
    };

    private void Start()
    {
        Initialized();
    }

    /// <summary>
    /// Runs from Start; until then m_SDKMgr is null, and both the SDK branch of Purchase and
    /// buyCoinsStatistics use it.
    /// </summary>
    public void Initialized()
    {
        m_SDKMgr = AppFacade.Instance.GetManager<SDKManager>("SDKManager");
    }

    /// <summary>
    /// In the editor the reward is granted immediately with no SDK involved; elsewhere this method
    /// only hands the SKU id to the SDK and grants nothing itself.
    /// </summary>
    public void Purchase(string skuid)
    {
        if (Application.isEditor)
        {
            HandleCoinsRequest(skuid);
        }
        else
        {
            SDKData sdkData = new SDKData();
            sdkData.ID = 39;
            sdkData.stringValue = skuid;
            MsgInfo msg = new MsgInfo(39, sdkData);
            m_SDKMgr.CallSDK(msg);
        }
    }

    /// <summary>
    /// An SKU that has never been counted reads as 0; for skuid X the key is
    /// "IAPManager.SkuPurchaseTime[X]".
    /// </summary>
    public int GetSkuPurchaseTime(string skuid)
    {
        return PlayerPrefs.GetInt(string.Format("IAPManager.SkuPurchaseTime[{0}]", skuid), 0);
    }

    private void AddSkuPurchaseTime(string skuid)
    {
        // This key must match the format in GetSkuPurchaseTime, or the count read back and the
        // count written would drift apart.
        var key = string.Format("IAPManager.SkuPurchaseTime[{0}]", skuid);

        var purchaseTime = GetSkuPurchaseTime(skuid);
        PlayerPrefs.SetInt(key, purchaseTime + 1);
    }

    public void HandleCoinsRequest(string skuid)
    {
        Debug.Log("Handle Coins Reques:" + skuid);

        PurchaseData skuInfo = null;
        // An unknown SKU returns here, before any counter, event or reward is touched.
        if (!PurchaseDatas.TryGetValue(skuid, out skuInfo))
        {
            Debug.LogErrorFormat("skuid {0} not found!", skuid);
            return;
        }
        List<RewardItem> rewards = new List<RewardItem>();

        // Totals are updated before rewards are granted; the amount added comes from the same
        // catalogue entry, so it is always the entry's price.
        InitScript.AddTotalPayTimes(1);
        InitScript.AddSumOfConsumption(GetItemPrice(skuid));
        AddSkuPurchaseTime(skuid);

        AppFacade.Instance.GetManager<TapperEventManager>("TapperEventManager").PurchaseTimesTapper();
        AppFacade.Instance.GetManager<TapperEventManager>("TapperEventManager").PayUserFinishLevel();
        AppFacade.Instance.GetManager<TapperEventManager>("TapperEventManager").PurchaseGoldTapper(skuid);

        // Only the three gift SKUs send an extra named event; coin packs skip this switch.
        switch (skuid)
        {
            case "g7_cpar1806001.gift.0099":
                AppFacade.Instance.GetManager<TapperEventManager>("TapperEventManager").SendEvent("gift1_pay");
                break;
            case "g7_cpar1806001.gift.0999":
                AppFacade.Instance.GetManager<TapperEventManager>("TapperEventManager").SendEvent("gift2_pay");
                break;
            case "g7_cpar1806001.gift.4999":
                AppFacade.Instance.GetManager<TapperEventManager>("TapperEventManager").SendEvent("gift3_pay");
                break;
        }

        //unity任务统计 购买金币
        buyCoinsStatistics(1, skuInfo.price, skuInfo.coins);
        // AddCoins also broadcasts COINS_CHANGE, so the coin display is notified about the pack's
        // main coins.
        AddCoins(skuInfo.coins);

        if (skuInfo.removeAD)
        {
            Debug.Log("Do Remove AD:" + skuInfo.skuid);
            DoRemoveAD();
        }

        // The coin grant always comes first in the list shown to the player, followed by the props
        // in catalogue order.
        rewards.Add(new RewardItem(RewardType.Coin, skuInfo.coins));

        if (skuInfo.props != null)
        {
            for (int i = 0; i < skuInfo.props.Count; i++)
            {
                RewardItem item = skuInfo.props[i];
                // Null or non-positive items are neither granted nor shown.
                if (item == null || item.count <= 0)
                    continue;

                switch (item.type)
                {
                    // Coins found among the props are added without the COINS_CHANGE message that
                    // AddCoins sends.
                    case RewardType.Coin:
                        InitScript.AddCoinsCount(item.count);
                        break;
                    case RewardType.Hammer:
                        InitScript.AddProp(PropType.HAMMER, item.count);
                        break;
                    case RewardType.Cross:
                        InitScript.AddProp(PropType.CROSS, item.count);
                        break;
                    case RewardType.Colorful:
                        InitScript.AddProp(PropType.COLORFUL, item.count);
                        break;
                    // AllProp adds the same count to each of the three prop types; for gift.0999
                    // the 5 becomes 5 hammers, 5 crosses and 5 colorful props.
                    case RewardType.AllProp:
                        InitScript.AddProp(PropType.HAMMER, item.count);
                        InitScript.AddProp(PropType.CROSS, item.count);
                        InitScript.AddProp(PropType.COLORFUL, item.count);
                        break;
                    case RewardType.UnLimitPower:
                        PowerManager.main.AddUnLimitTime(item.count);
                        break;
                }

                // Types with no case above, such as RemoveAD, are still listed; RemoveAD's effect
                // comes from the removeAD flag instead. For gift.0999 the list is Coin 2000,
                // AllProp 5, UnLimitPower 240 and RemoveAD 1.
                rewards.Add(item);
            }
        }

        if (skuInfo.buyOnlyOnce)
        {
            // The flag is keyed by skukey, not skuid, so whatever reads it must use the short key.
            PurchaseItem.SetBuyOnlyOnceFlag(skuInfo.skukey);
        }

        AppFacade.Instance.SendMessageCommand("ON_PURCHASE_FINISH", null);
        GetPropPage.ShowPageWithData(rewards);
    }

    public void AddCoins(int count)
    {
        InitScript.AddCoinsCount(count);
        AppFacade.Instance.SendMessageCommand("COINS_CHANGE", null);
    }

    public void DoRemoveAD()
    {
        // Returns early once ads are already removed, so repeat purchases do not run the command
        // again.
        if (InitScript.GetRemoveAds())
            return;
        // The command is registered only for the length of this single send and is removed
        // straight afterwards.
        AppFacade.Instance.RegisterCommand("REMOVE_ADS", typeof(RemoveADCommand));
        AppFacade.Instance.SendMessageCommand("REMOVE_ADS", null);
        AppFacade.Instance.RemoveCommand("REMOVE_ADS");
        SDKMgr.setHomeShowInterstitial(false);
    }

    public void buyCoinsStatistics(int source, float payMoney, int coinCount, string productId = "")
    {
        // The message id sent is taken from data.ID; HandleCoinsRequest passes source 1 and leaves
        // productId at its default.
        PayData data = new PayData();
        data.ID = 43;
        data.source = source;
        data.payMoney = payMoney;
        data.coinCount = coinCount;
        data.productID = productId;
        m_SDKMgr.CallSDK(new MsgInfo(data.ID, data));
    }

    /// <summary>
    /// An unknown SKU yields 0, so HandleCoinsRequest would add nothing to the consumption sum; it
    /// returns before this point in that case anyway.
    /// </summary>
    public float GetItemPrice(string skuid)
    {
        PurchaseData skuInfo = null;
        if (PurchaseDatas.TryGetValue(skuid, out skuInfo))
        {
            return skuInfo.price;
        }
        return 0;
    }

    /// <summary>
    /// Returns null for an unknown SKU, so callers must check the result before using it.
    /// </summary>
    public PurchaseData GetPurchaseData(string skuid)
    {
        PurchaseData skuInfo = null;
        PurchaseDatas.TryGetValue(skuid, out skuInfo);
        return skuInfo;
    }

}
