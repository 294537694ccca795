// Rules the features rest on, outside lives and the board: the rank merge, the login day, the random
// pieces' weights, a level file that fails to parse, and the pages' HideOther and ClosePage.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FruitGarden;
using PribeZa.UI;
using UnityEngine;
using Xunit;
using Random = UnityEngine.Random;

public class RuleTests
{
    /// <summary>
    /// The player ("me") merged into the top list: a new best moves up, a lower score keeps the
    /// listed best, a score too low stays out, a high enough one pushes the last row out.
    /// </summary>
    [Theory]
    [InlineData("a:250 b:200 me:100 c:60", 170, "a b me c", "3", "170")]
    [InlineData("a:250 b:200 me:100 c:60", 50, "a b me c", "3", "100")]
    [InlineData("a:250 b:200 c:160 d:60", 10, "a b c d", null, "10")]
    [InlineData("a:250 b:200 c:160 d:60", 100, "a b c me", "4", "100")]
    public void RankCombineData(string listed, int score, string order, string rank, string shownScore)
    {
        List<RankItemData> list = listed.Split(' ').Select(e => new RankItemData
            { playerId = e.Split(':')[0], score = e.Split(':')[1] }).Reverse().ToList();
        var me = new RankItemData { playerId = "me", score = score.ToString() };

        List<RankItemData> merged = RankItemData.CombineData(list, me);
        Assert.Equal(order, string.Join(" ", merged.Select(r => r.playerId)));
        Assert.Equal(Enumerable.Range(1, merged.Count).Select(i => i.ToString()), merged.Select(r => r.rank));
        Assert.Equal(rank, me.rank);
        Assert.Equal(shownScore, me.score);
    }

    [Fact]
    public void RankCombineDataEmptyListTakesThePlayer()
    {
        var me = new RankItemData { playerId = "me", score = "5" };
        Assert.Equal(new[] { me }, RankItemData.CombineData(new List<RankItemData>(), me));
    }

    /// <summary>
    /// Claims on consecutive days up to yesterday make today the next day; a gap starts again at
    /// day 1; day 8 wraps to the first cell.
    /// </summary>
    [Theory]
    [InlineData(6, 1, 7, 200)]
    [InlineData(7, 1, 1, 50)]
    [InlineData(3, 2, 1, 50)]
    public void LoginDayAndWrap(int claims, int lastClaimDaysAgo, int cell, int coins)
    {
        Scene.Reset();
        for (int i = claims - 1; i >= 0; i--)
        {
            InitScript.SetContinueLoginRewardGot(DateTime.Now.AddDays(-lastClaimDaysAgo - i), true);
        }
        Scene.LevelList(rewardTaken: false);
        string calendar = "LoginRewardPage(Clone)/Frame/Calendar/Day";
        for (int day = 1; day <= 7; day++)
        {
            Assert.Equal(day == cell, Scene.Shown(calendar + day + "/complete"));
            Assert.Equal(day > cell, Scene.Shown(calendar + day + "/text"));
        }
        Scene.Click("LoginRewardPage(Clone)/Frame/Button-Get");
        Assert.Equal(coins, InitScript.GetCoinsCount());
        Assert.Equal(cell == 7 ? 1 : 0, PlayerPrefs.GetInt("InitScript.Prop.COLORFUL"));
    }

    /// <summary>
    /// Random pieces follow the weights out of 100; what is left goes to the colours not named,
    /// and no colour at or above the limit comes out.
    /// </summary>
    [Theory]
    [InlineData("", 4, "0:25 1:25 2:25 3:25")]
    [InlineData("0/1:40", 4, "0:20 1:40 2:20 3:20")]
    [InlineData("0/0:50", 4, "0:50 1:17 2:17 3:17")]
    [InlineData("0/5:50 0/2:30", 3, "0:35 1:35 2:30")]
    [InlineData("13/0:30", 4, "0:18 1:18 2:18 3:18 13:30")]
    public void RandomPiecesFollowWeightsAndColourLimit(string gens, int colourLimit, string percents)
    {
        var genList = gens.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(g => new GenData
        {
            itemData = new BaseItemData(int.Parse(g.Split('/')[0]), int.Parse(g.Split('/', ':')[1]), 1),
            Probability = int.Parse(g.Split(':')[1]),
        }).ToList();
        var creator = new ItemRandomCreator(genList, colourLimit);
        Random.InitState(7);
        var counts = new Dictionary<int, int>();
        for (int i = 0; i < 20000; i++)
        {
            BaseItemData piece = creator.GetRandomItemData();
            int key = piece.id == 0 ? piece.color : piece.id;
            counts[key] = counts.TryGetValue(key, out int n) ? n + 1 : 1;
        }
        var expected = percents.Split(' ').ToDictionary(p => int.Parse(p.Split(':')[0]), p => int.Parse(p.Split(':')[1]));
        Assert.Equal(expected.Keys.OrderBy(k => k), counts.Keys.OrderBy(k => k));
        foreach (var pair in expected)
        {
            Assert.InRange(counts[pair.Key] / 200.0, pair.Value - 2.5, pair.Value + 2.5);
        }
    }

    [Fact]
    public void BadLevelFileStopsTheLoad()
    {
        string levels = Path.Combine(AppContext.BaseDirectory, "Resources", "Levels");
        int count = Directory.GetFiles(levels, "*.json").Length;
        string bad = Path.Combine(levels, (count + 1) + ".json");
        File.WriteAllText(bad, "{ \"level\": ");
        try
        {
            Scene.Load();
            Host.Run(2);
            Assert.True(Scene.Shown("HomePage(Clone)/LoadingBar"));
            Assert.False(Scene.Shown("HomePage(Clone)/Buttons"));
            Assert.False(LevelDataManager.main.IsDone);
            Assert.NotNull(LevelDataManager.main.GetLevelData(count));
        }
        finally
        {
            File.Delete(bad);
        }
    }

    /// <summary>
    /// A HideOther page (the rewards page) closes every page shown and, when hidden while still
    /// the last shown, brings them back.
    /// </summary>
    [Fact]
    public void HideOtherPageClosesOthersAndBringsThemBack()
    {
        Scene.Reset();
        Scene.LevelList();
        GetPropPage.ShowGetCoinsPage(10);
        Host.Run(1);
        Assert.True(Scene.Shown("GetPropPage(Clone)"));
        Assert.False(Scene.Shown("GameLevelPage(Clone)"));
        Assert.False(Scene.Shown("LevelTopBarPage(Clone)"));
        Assert.False(Scene.Shown("LevelLeftBarPage(Clone)"));

        Scene.Click("GetPropPage(Clone)/trigger");
        Assert.False(Scene.Shown("GetPropPage(Clone)"));
        Assert.True(Scene.Shown("GameLevelPage(Clone)/Scroll/content/LevelPage1"));
        Assert.Equal("5", Scene.Text("LifeBar/life_text"));
        Assert.True(Scene.Shown("LevelLeftBarPage(Clone)/Task"));
    }

    /// <summary>ClosePage hides a shown page once; a hidden or never shown page is left alone.</summary>
    [Fact]
    public void ClosePageOnlyHidesAShownPage()
    {
        Scene.Reset();
        Scene.LevelList();
        TTUIPage.ClosePage<RatePage>();

        Scene.Click("LifeBar");
        TTUIPage.ClosePage<LifePage>();
        Host.Run(1);
        Assert.False(Scene.Shown("LifePage(Clone)"));
        Assert.True(Scene.Shown("LifeBar"));

        Scene.Click("CoinBar");
        TTUIPage.ClosePage<LifePage>();
        Host.Run(1);
        Assert.True(Scene.Shown("IAPPage(Clone)"));
        Assert.False(Scene.Shown("LevelTopBarPage(Clone)"));
    }
}
