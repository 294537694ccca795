// One test per feature that runs without the board (the screens, bars, pages, shop, rewards, data
// loading and buttons), each through the game's code as the scene joins it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using FruitGarden;
using PribeZa.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void HomeLoadingBarThenButtons()
    {
        Scene.Reset();
        Scene.Start(run: 0);
        Slider bar = Scene.Find("LoadingBar/slider").GetComponent<Slider>();
        Assert.False(Scene.Shown("Buttons"));
        Assert.Equal(0f, bar.value);

        Host.Run(1);
        Assert.Equal(1f, bar.value);
        Assert.False(Scene.Shown("LoadingBar"));
        foreach (string b in new[] { "Play", "More", "Sound", "Music", "Rank" }) Assert.True(Scene.Shown("Buttons/Button-" + b), b);
        Assert.False(Scene.Shown("Buttons/Button-Sound-mute") || Scene.Shown("Buttons/Button-Music-mute"));
    }

    [Theory]
    [InlineData(1)]
    [InlineData(3)]
    public void LoginLoadsSceneThenGoesOn(int level)
    {
        Scene.Load("LoginPage", level);
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
        Assert.False(Scene.Shown("LoginPage(Clone)"));
        if (level == 1) Assert.Equal("1", Scene.Text("GiftPage(Clone)/Frame/tittle/LevelText"));
        else Assert.True(Scene.Shown("LevelMap/Location1/Buttons/3/LevelButton(Clone)") && Scene.Shown("LifeBar"));
    }

    [Theory]
    [InlineData(1)]
    [InlineData(3)]
    public void HomePlay(int level)
    {
        Scene.Load("HomePage", level);
        Scene.Click("Buttons/Button-Play");
        Assert.False(Scene.Shown("HomePage(Clone)"));
        if (level == 1) Assert.Equal("1", Scene.Text("GiftPage(Clone)/Frame/tittle/LevelText"));
        else Assert.True(Scene.Shown("GameLevelPage(Clone)/Scroll/content/LevelPage1"));
    }

    [Fact]
    public void SoundAndMusicToggles()
    {
        Scene.Load();
        Scene.Click("Buttons/Button-Sound");
        Scene.Click("Buttons/Button-Music");
        Assert.False(Scene.Shown("Buttons/Button-Sound"));

        Scene.Restart();
        Scene.Start();
        Assert.True(Scene.Shown("Buttons/Button-Sound-mute"));
        Assert.True(Scene.Shown("Buttons/Button-Music-mute"));

        Scene.Click("Buttons/Button-Music-mute");
        Assert.True(Scene.Shown("Buttons/Button-Music"));
        AudioSource music = Scene.Find("GameManager").GetComponent<AudioSource>();
        Assert.True(music.isPlaying);
        Assert.Equal("music_menu", music.clip.name);
    }

    /// <summary>On the home page, and on the login page when it shows again after a game.</summary>
    [Theory]
    [InlineData("HomePage")]
    [InlineData("LoginPage")]
    public void MoreAndRankCallTheSdk(string scene)
    {
        Scene.Load(scene, 5);
        AppFacade.Instance.SendMessageCommand("ShowHomePage", true);
        Host.Run(1);
        Scene.Click("Buttons/Button-More");
        Assert.Single(Scene.Calls(SDKMsgID.ShowMore));
        Assert.False(Scene.Shown("Button-More/Image"));

        NativeSdk.Calls.Clear();
        Scene.Click("Buttons/Button-Rank");
        var ids = NativeSdk.Calls.ConvertAll(c => c.Key);
        Assert.Equal(new[] { SDKMsgID.Score, SDKMsgID.ShowRank }, ids.FindAll(id => id != SDKMsgID.Event));
        Assert.Equal(4, (int)Scene.Calls(SDKMsgID.Score)[0]["intValue"]);
    }

    [Fact]
    public void LevelList()
    {
        Scene.Reset();
        InitScript.SetStarCount(1, 3);
        InitScript.SetStarCount(2, 1);
        Scene.LevelList(3);
        string group = "GameLevelPage(Clone)/Scroll/content/LevelPage1/";
        Assert.Equal("1", Scene.Text(group + "tittle/Text"));
        Assert.Equal("20", Scene.Text(group + "Levels/Level20/level/number"));
        Assert.True(Scene.Shown(group + "Levels/Level1/level/Stars/star3/show"));
        Assert.True(Scene.Shown(group + "Levels/Level2/level/Stars/star1/show"));
        Assert.False(Scene.Shown(group + "Levels/Level2/level/Stars/star2/show"));
        Assert.True(Scene.Shown(group + "Levels/Level4/level/lock"));
        Assert.True(Scene.Shown(group + "Levels/Level10/level/boss"));
        Assert.Equal(4f / 60, Scene.Find(group + "StarRewards/slider").GetComponent<Slider>().value, 5);

        Scene.Click(group + "Levels/Level3/level");
        Assert.Equal("3", Scene.Text("GiftPage(Clone)/Frame/tittle/LevelText"));
    }

    /// <summary>A star gift: too few stars offer no Get; with the stars it is claimed once and stays open.</summary>
    [Fact]
    public void StarGiftClaimedOnce()
    {
        Scene.Reset();
        for (int level = 1; level <= 7; level++) InitScript.SetStarCount(level, 3);
        Scene.LevelList(8);
        string gifts = "GameLevelPage(Clone)/Scroll/content/LevelPage1/StarRewards/";
        Scene.Click(gifts + "gift2/close");
        Assert.Equal("40", Scene.Text("StarsRewardsPage(Clone)/Frame/need/Text"));
        Assert.Equal("21", Scene.Text("StarsRewardsPage(Clone)/Frame/stars/Text"));
        Assert.False(Scene.Shown("StarsRewardsPage(Clone)/Frame/Button-Get"));
        Scene.Click("StarsRewardsPage(Clone)/Frame/Button-Close");

        Scene.Click(gifts + "gift1/close");
        Scene.Click("StarsRewardsPage(Clone)/Frame/Button-Get");
        Assert.Equal(50, InitScript.GetCoinsCount());
        Assert.Equal("50", Scene.Text("GetPropPage(Clone)/CoinsRoot/coins/Text"));
        Scene.Click("GetPropPage(Clone)/trigger");
        Assert.Equal("50", Scene.Text("CoinBar/coin_text"));
        Assert.False(Scene.Shown(gifts + "gift1/close"));
        Assert.True(Scene.Shown(gifts + "gift1/open"));
    }

    [Fact]
    public void WorldMapButtons()
    {
        Scene.Reset();
        InitScript.SetStarCount(1, 2);
        InitScript.SetContinueLoginRewardGot(DateTime.Now, true);
        InitScript.SetCurrentLevel(4);
        Scene.Start("LoginPage");
        Func<int, string> sprite = n => Scene.Find("Location1/Buttons/" + n + "/LevelButton(Clone)/button")
            .GetComponent<SpriteRenderer>().sprite.name;
        Assert.Equal("level_normal", sprite(1));
        Assert.Equal("boss_normal", sprite(3));
        Assert.Equal("level_highlighting", sprite(4));
        Assert.Equal("level_disable", sprite(5));
        Assert.True(Scene.Shown("Location1/Buttons/4/LevelButton(Clone)/effect_rotation_glow(Clone)"));
        Assert.True(Scene.Shown("Location1/Buttons/1/LevelButton(Clone)/StarRoot/star2"));
        Assert.False(Scene.Shown("Location1/Buttons/1/LevelButton(Clone)/StarRoot/star3"));
        Assert.False(Scene.Shown("Location1/Buttons/3/LevelButton(Clone)/number"));

        Scene.Click("Location1/Buttons/4/LevelButton(Clone)");
        Assert.Equal("Level - 4", Scene.Text("LevelSelectPage(Clone)/Frame/Tittle/Text"));

        // A section with a single level spot gets its button too.
        var section = new GameObject("OneSpot");
        var spots = new GameObject("Buttons");
        spots.transform.SetParent(section.transform);
        new GameObject("1").transform.SetParent(spots.transform);
        Assert.NotNull(section.AddComponent<MapLocation>().GetLevelButton(1));

        Scene.Reset();
        InitScript.SetContinueLoginRewardGot(DateTime.Now, true);
        InitScript.SetCurrentLevel(4);
        Scene.SaveLivesFullIn(1500);
        Scene.Start("LoginPage");
        Scene.Click("Location1/Buttons/2/LevelButton(Clone)");
        Assert.True(Scene.Shown("LifePage(Clone)") && !Scene.Shown("LevelSelectPage(Clone)"));
    }

    [Fact]
    public void LevelSelect()
    {
        Scene.Reset();
        InitScript.SetContinueLoginRewardGot(DateTime.Now, true);
        InitScript.SetCurrentLevel(2);
        Scene.Start("LoginPage");
        Scene.Click("Location1/Buttons/2/LevelButton(Clone)");
        Assert.Equal("Level - 2", Scene.Text("LevelSelectPage(Clone)/Frame/Tittle/Text"));
        Assert.Equal("3", Scene.Text("LevelSelectPage(Clone)/Frame/Collect/Root/target(Clone)/num"));
        Assert.False(Scene.Shown("LevelTopBarPage(Clone)") || Scene.Shown("LevelLeftBarPage(Clone)"));

        Scene.Click("LevelSelectPage(Clone)/Frame/Button-Close");
        Assert.False(Scene.Shown("LevelSelectPage(Clone)"));
        Assert.Equal("5", Scene.Text("LifeBar/life_text"));
        Assert.True(Scene.Shown("LevelLeftBarPage(Clone)/Task"));

        Scene.Click("Location1/Buttons/2/LevelButton(Clone)");
        Scene.Click("LevelSelectPage(Clone)/Frame/Button-Play");
        Assert.Equal(4, PowerManager.main.CurrentPowerCount);
        Assert.Equal("2", Scene.Text("GiftPage(Clone)/Frame/tittle/LevelText"));
        Assert.False(Scene.Shown("LevelMap"));
        Assert.Contains("btn_start_times", Scene.Events());
    }

    [Fact]
    public void TopBar()
    {
        Scene.Reset();
        InitScript.AddCoinsCount(120);
        Scene.LevelList();
        Assert.Equal("5", Scene.Text("LifeBar/life_text"));
        Assert.Equal("MAX", Scene.Text("LifeBar/time_text"));
        Assert.Equal("120", Scene.Text("CoinBar/coin_text"));

        Scene.Click("LifeBar");
        Assert.True(Scene.Shown("LifePage(Clone)"));
        Scene.Click("LifePage(Clone)/Frame/Button-Ok");
        Scene.Click("CoinBar");
        Assert.True(Scene.Shown("IAPPage(Clone)"));
        Scene.Click("IAPPage(Clone)/Frame/Button-close");
        Scene.Click("LevelTopBarPage(Clone)/Button-Settings");
        Assert.True(Scene.Shown("SettingsPage(Clone)"));
        Assert.Equal(new[] { "icon_life_times", "icon_gold_times" },
            Scene.Events().FindAll(e => e.StartsWith("icon_")));
    }

    [Fact]
    public void LeftBar()
    {
        Scene.Reset();
        Scene.LevelList();
        Assert.Matches("^47:59:5[0-9]$", Scene.Text("LevelLeftBarPage(Clone)/Gift/Rect2/Text"));
        Scene.Click("LevelLeftBarPage(Clone)/Gift");
        Assert.True(Scene.Shown("NewComerPackagePage(Clone)/Frame/Gift"));
        Scene.Click("NewComerPackagePage(Clone)/Frame/Button-Close");
        Scene.Click("LevelLeftBarPage(Clone)/Task");
        Assert.True(Scene.Shown("TaskPage(Clone)"));
        Scene.Click("TaskPage(Clone)/Frame/Button-Close");
        Scene.Click("LevelLeftBarPage(Clone)/Rank");
        Assert.True(Scene.Shown("RankPage(Clone)"));
        Assert.Equal(new[] { "icon_task_times", "icon_ranking_times" }, Scene.Events());

        PurchaseItem.SetBuyOnlyOnceFlag("gift.0099");
        Scene.Restart();
        Scene.LevelList();
        Assert.True(Scene.Shown("LevelLeftBarPage(Clone)/Task"));
        Assert.False(Scene.Shown("LevelLeftBarPage(Clone)/Gift"));
    }

    /// <summary>No lives left: Buy refills them for 900 coins, or does nothing with fewer.</summary>
    [Theory]
    [InlineData(1000, 5, 100)]
    [InlineData(899, 0, 899)]
    public void LivesPageBuy(int coins, int lives, int coinsLeft)
    {
        Scene.Reset();
        InitScript.AddCoinsCount(coins);
        Scene.SaveLivesFullIn(1500);
        Scene.LevelList();
        Scene.Click("LifeBar");
        Assert.False(Scene.Shown("LevelTopBarPage(Clone)") || Scene.Shown("LevelLeftBarPage(Clone)"));
        Scene.Click("LifePage(Clone)/Frame/Button-Buy");
        Assert.Equal(lives, PowerManager.main.CurrentPowerCount);
        Assert.Equal(coinsLeft, InitScript.GetCoinsCount());
        Assert.Equal(lives.ToString(), Scene.Text("LifePage(Clone)/Frame/Icon/Text"));

        Scene.Click("LifePage(Clone)/Frame/Button-Close");
        Assert.False(Scene.Shown("LifePage(Clone)"));
        Assert.Equal(lives.ToString(), Scene.Text("LifeBar/life_text"));
        Assert.True(Scene.Shown("LevelLeftBarPage(Clone)/Task"));
    }

    [Fact]
    public void Shop()
    {
        Scene.Reset();
        Scene.LevelList();
        Scene.Click("CoinBar");
        string content = "IAPPage(Clone)/Frame/Scroll View/Viewport/Content/";
        Assert.Equal("$0.99", Scene.Text(content + "coins.100/Button/price"));
        Assert.Equal("$9.99", Scene.Text(content + "gift.0999/Button/price"));
        Assert.False(Scene.Shown("LevelTopBarPage(Clone)"));

        Scene.Click(content + "gift.0999/Button");
        Assert.Equal("g7_cpar1806001.gift.0999", (string)Scene.Calls(39)[0]["stringValue"]);
        Assert.Equal(0, InitScript.GetCoinsCount());
        Assert.False(Scene.Shown("GetPropPage(Clone)"));
        Assert.Equal(PowerState.Normal, PowerManager.main.PowerState);

        NativeSdk.SetPurchasePaid(true);
        Scene.Click(content + "gift.0999/Button");
        Assert.Equal(2000, InitScript.GetCoinsCount());
        Assert.Equal(5, PlayerPrefs.GetInt("InitScript.Prop.COLORFUL"));
        Assert.Equal(PowerState.UnLimit, PowerManager.main.PowerState);
        Assert.True(InitScript.GetRemoveAds());
        Assert.Equal(new[] { "x2000", "x5", "4h" }, Scene.Find("GetPropPage(Clone)/RewardRoot/items").GetComponentsInChildren<Text>().Select(t => t.text));
        Assert.Contains("gift2_pay", Scene.Events());
        Assert.Contains("purchase_times", Scene.Events());
        Assert.Equal(2000, (int)Scene.Calls(43)[0]["coinCount"]);

        Scene.Click("GetPropPage(Clone)/trigger");
        Assert.True(Scene.Shown(content + "coins.100"));
        Assert.False(Scene.Shown(content + "gift.0999"));
    }

    [Fact]
    public void RewardsPage()
    {
        Scene.Reset();
        Scene.LevelList();
        GetPropPage.ShowGetCoinsPage(120);
        Host.Run(1);
        Assert.Equal("120", Scene.Text("GetPropPage(Clone)/CoinsRoot/coins/Text"));
        Assert.False(Scene.Shown("GetPropPage(Clone)/RewardRoot"));

        AppFacade.Instance.SendMessageCommand("PROP_BUY", PropType.CROSS);
        Host.Run(1);
        Assert.True(Scene.Shown("GetPropPage(Clone)/PropRoot/cross"));
        Assert.False(Scene.Shown("GetPropPage(Clone)/PropRoot/hammer") || Scene.Shown("GetPropPage(Clone)/CoinsRoot"));
        Scene.Click("GetPropPage(Clone)/trigger");
        Assert.False(Scene.Shown("GetPropPage(Clone)"));
        Assert.True(Scene.Shown("LifeBar"));
    }

    [Theory]
    [InlineData(false, 50)]
    [InlineData(true, 100)]
    public void DailyLoginReward(bool twice, int coins)
    {
        Scene.Reset();
        Scene.LevelList(rewardTaken: false);
        string calendar = "LoginRewardPage(Clone)/Frame/Calendar/";
        Assert.True(Scene.Shown(calendar + "Day1/complete"));
        Assert.True(Scene.Shown(calendar + "Day1/effect_glow"));
        Assert.True(Scene.Shown(calendar + "Day2/text"));
        Assert.False(Scene.Shown(calendar + "Day2/reward_content"));

        Scene.Click("LoginRewardPage(Clone)/Frame/Button-" + (twice ? "Double" : "Get"));
        Assert.False(Scene.Shown("LoginRewardPage(Clone)"));
        Assert.Equal(coins, InitScript.GetCoinsCount());
        Assert.Equal("x" + coins, Scene.Text("RewardItem(Clone)/num/Text"));
        Assert.Equal("coin", Scene.Find("RewardItem(Clone)/Icon").GetComponent<Image>().overrideSprite.name);
        Assert.Equal(twice ? 1 : 0, Scene.Calls(3).Count);
        Assert.True(InitScript.IsTodayLoginRewardGot());

        Scene.Restart();
        Scene.LevelList(rewardTaken: false);
        Assert.False(Scene.Shown("LoginRewardPage(Clone)"));
    }

    [Fact]
    public void RankPage()
    {
        Scene.Reset();
        Scene.LevelList(6);
        Scene.Click("LevelLeftBarPage(Clone)/Rank");
        string rows = "RankPage(Clone)/Frame/Scroll/content/";
        Assert.Equal("Lily", Scene.Text(rows + "RankItem1/userName"));
        Assert.True(Scene.Shown(rows + "RankItem1/scoreImage/1"));
        Assert.False(Scene.Shown(rows + "RankItem1/scoreImage/2") || Scene.Shown(rows + "RankItem1/rank"));
        Assert.Equal("4", Scene.Text(rows + "RankItem4/rank"));
        Assert.Equal(new[] { "You", "5", "10" }, new[] { "userName", "score", "rank" }.Select(t => Scene.Text(rows + "RankItem10/" + t)));
        Assert.False(Scene.Shown(rows + "RankItem11"));

        int head = InitScript.GetPlayerHeadImageIndex("p1");
        Assert.InRange(head, 0, 3);
        Assert.Same(HeadImage.main.GetSpriteByIndex(head),
            Scene.Find(rows + "RankItem1/userImage").GetComponent<Image>().overrideSprite);
        Scene.Click("RankPage(Clone)/Frame/Button-Close");
        Scene.Click("LevelLeftBarPage(Clone)/Rank");
        Assert.Equal(head, InitScript.GetPlayerHeadImageIndex("p1"));
    }

    [Fact]
    public void LevelAndItemDataLoad()
    {
        Scene.Load();
        int files = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", "Levels"), "*.json").Length;
        Assert.Equal(files, InitScript.GetMaxLevel());
        Assert.True(LevelDataManager.main.GetLevelData(3).bossLevel);
        Assert.Equal(3, LevelDataManager.main.GetLevelData(2).targetList[0].count);
        Assert.Null(LevelDataManager.main.GetLevelData(files + 1));
        var configs = AppFacade.Instance.GetManager<DataManager>("DataManager").ItemConfigs;
        Assert.True(configs.ContainsKey(((int)ItemType.MATCH).ToString()));
    }

    [Fact]
    public void PressAnimationAndDragThroughShopItem()
    {
        Scene.Load();
        GameObject play = Scene.Find("Buttons/Button-Play");
        typeof(Animator).GetField("events", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(
            play.GetComponent<Animator>(), new Dictionary<string, string> { { "Pressed", "OnPressed" }, { "Clicked", "OnClicked" } });
        var probe = play.AddComponent<TriggerProbe>();
        Host.Click(play);
        Host.Run(1);
        Assert.Equal(new[] { "Pressed", "Clicked" }, probe.Seen);

        Scene.Reset();
        Scene.LevelList();
        Scene.Click("CoinBar");
        RectTransform list = (RectTransform)Scene.Find("Scroll View/Viewport/Content").transform;
        Host.Drag(Scene.Find("Content/coins.525"), new Vector2(0, 40));
        Assert.Equal(40f, list.anchoredPosition.y);
        Assert.Equal(0, InitScript.GetCoinsCount());
    }
}

/// <summary>Records the animator triggers it is told of (the animation events of the clips).</summary>
public class TriggerProbe : MonoBehaviour
{
    public List<string> Seen = new List<string>();
    void OnPressed() { Seen.Add("Pressed"); }
    void OnClicked() { Seen.Add("Clicked"); }
}
