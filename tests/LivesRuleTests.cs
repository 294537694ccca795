// Lives over time (PowerManager) and the rules the map, level select, bars and lives page rest on:
// lives worked out from the saved date, unlimited periods added and ended, the lives page's layouts.
using System;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

public class LivesRuleTests
{
    /// <summary>Saves an unlimited period from/to the given seconds from now, as PowerManager keeps it.</summary>
    static void SaveUnlimited(int beginIn, int endIn)
    {
        Scene.SaveLivesFullIn(-60);
        Scene.SaveDate(DateTime.Now.AddSeconds(beginIn), PowerManager.KEY_UNLIMIT_YEAR_BEGIN, PowerManager.KEY_UNLIMIT_MONTH_BEGIN,
            PowerManager.KEY_UNLIMIT_DAY_BEGIN, PowerManager.KEY_UNLIMIT_HOUR_BEGIN, PowerManager.KEY_UNLIMIT_MINUTE_BEGIN,
            PowerManager.KEY_UNLIMIT_SECOND_BEGIN);
        Scene.SaveDate(DateTime.Now.AddSeconds(endIn), PowerManager.KEY_UNLIMIT_YEAR_END, PowerManager.KEY_UNLIMIT_MONTH_END,
            PowerManager.KEY_UNLIMIT_DAY_END, PowerManager.KEY_UNLIMIT_HOUR_END, PowerManager.KEY_UNLIMIT_MINUTE_END,
            PowerManager.KEY_UNLIMIT_SECOND_END);
    }

    /// <summary>
    /// Lives are full at the saved date, one coming back each 300 s before it: 700 s to go is 2
    /// lives and the next in 100 s (PowerManager's own example). Read after the first 1 s tick,
    /// whose count takes up to 2 s off. A start keeps a saved full date that is at most a full
    /// refill away, so a restart loses no time; a later one (a clock set back) becomes a full refill.
    /// </summary>
    [Theory]
    [InlineData(700, 2, 100, 700)]
    [InlineData(1250, 0, 50, 1250)]
    [InlineData(5000, 0, 300, 1500)]
    [InlineData(-60, 5, 300, 0)]
    public void LivesFromSavedFullDate(int secondsToFull, int lives, int nextLifeIn, int fullInAfterStart)
    {
        Scene.Reset();
        Scene.SaveLivesFullIn(secondsToFull);
        Scene.Start(run: 1.1f);
        Assert.Equal(lives, PowerManager.main.CurrentPowerCount);
        Assert.InRange(PowerManager.main.LeftNextSecond, nextLifeIn - 2, nextLifeIn);
        Assert.InRange((FullDate() - DateTime.Now).TotalSeconds, fullInAfterStart - 3, fullInAfterStart + 1);
    }

    /// <summary>
    /// A life spent while one is coming back keeps that countdown in the saved full date; time away
    /// from the player loop (the app paused) brings back a life for each interval that passed.
    /// </summary>
    [Fact]
    public void SpentLifeAndPausedTimeKeepTheCountdown()
    {
        Scene.Reset();
        Scene.SaveLivesFullIn(700);
        Scene.Start(run: 1.1f);
        PowerManager power = PowerManager.main;
        Assert.True(power.CostPower());
        Assert.Equal(1, power.CurrentPowerCount);
        Assert.InRange((FullDate() - DateTime.Now).TotalSeconds, 995, 1001);

        typeof(PowerManager).GetField("m_NextRecoverDate", BindingFlags.Instance | BindingFlags.NonPublic)
            .SetValue(power, DateTime.Now.AddSeconds(-700));
        Host.Run(1.1f);
        Assert.Equal(4, power.CurrentPowerCount);
        Assert.InRange(power.LeftNextSecond, 197, 200);
        Assert.InRange((FullDate() - DateTime.Now).TotalSeconds, 197, 201);
    }

    static DateTime FullDate()
    {
        return PowerManager.main.GetDateFromStore(PowerManager.KEY_POWER_YEAR, PowerManager.KEY_POWER_MONTH,
            PowerManager.KEY_POWER_DAY, PowerManager.KEY_POWER_HOUR, PowerManager.KEY_POWER_MINUTE, PowerManager.KEY_POWER_SECOND, 0);
    }

    [Fact]
    public void UnlimitedAddedKeptAndEnded()
    {
        Scene.Load();
        PowerManager power = PowerManager.main;
        Assert.False(power.AddUnLimitTime(0));
        Assert.True(power.AddUnLimitTime(30));
        Assert.Equal(PowerState.UnLimit, power.PowerState);
        Assert.InRange(power.LeftUnLimitEndSecond, 1795, 1800);
        Assert.True(power.AddUnLimitTime(30));
        Assert.InRange(power.LeftUnLimitEndSecond, 3595, 3600);
        Assert.True(power.CostPower());
        Assert.Equal(5, power.CurrentPowerCount);

        Scene.Restart();
        Scene.Start();
        Assert.Equal(PowerState.UnLimit, PowerManager.main.PowerState);
        Assert.InRange(PowerManager.main.LeftUnLimitEndSecond, 3590, 3600);
        PowerManager.main.SetUnLimitTime(0);
        Assert.Equal(PowerState.Normal, PowerManager.main.PowerState);
        Scene.Restart();
        Scene.Start();
        Assert.Equal(PowerState.Normal, PowerManager.main.PowerState);

        Scene.Reset();
        SaveUnlimited(-7200, -1);
        Scene.Start();
        Assert.Equal(PowerState.Normal, PowerManager.main.PowerState);
        Assert.True(PowerManager.main.CostPower());
        Assert.Equal(4, PowerManager.main.CurrentPowerCount);
    }

    [Fact]
    public void UnlimitedEndsWhileShownAndBarFollows()
    {
        Scene.Reset();
        SaveUnlimited(-7200, 2);
        Scene.LevelList();
        Assert.Equal("∞", Scene.Text("LifeBar/life_text"));
        Assert.Matches("^00:00:0[0-2]$", Scene.Text("LifeBar/time_text"));
        Thread.Sleep(2500);
        Host.Run(1.1f);
        Assert.Equal(PowerState.Normal, PowerManager.main.PowerState);
        Assert.Equal("5", Scene.Text("LifeBar/life_text"));
        Assert.Equal("MAX", Scene.Text("LifeBar/time_text"));
    }

    /// <summary>The four layouts of the lives page: unlimited, full, none left, some left.</summary>
    [Theory]
    [InlineData("unlimited", "∞", "Your life is full!", true, false, false, true)]
    [InlineData("full", "5", "Your life is full!", true, false, false, false)]
    [InlineData("none", "0", "Reply time for the next life.", false, true, true, true)]
    [InlineData("some", "2", "Reply time for the next life.", true, false, false, true)]
    [InlineData("none, no video", "0", "Reply time for the next life.", false, true, false, true)]
    public void LivesPageLayouts(string lives, string count, string text, bool ok, bool buy, bool video, bool timer)
    {
        Scene.Reset();
        NativeSdk.AdsReady = lives != "none, no video";
        if (lives == "unlimited") SaveUnlimited(-60, 3600);
        if (lives.StartsWith("none")) Scene.SaveLivesFullIn(1500);
        if (lives == "some") Scene.SaveLivesFullIn(700);
        Scene.LevelList();
        Scene.Click("LifeBar");
        Assert.Equal(count, Scene.Text("LifePage(Clone)/Frame/Icon/Text"));
        Assert.Equal(text, Scene.Text("LifePage(Clone)/Frame/Content/Text"));
        Assert.Equal(ok, Scene.Shown("LifePage(Clone)/Frame/Button-Ok"));
        Assert.Equal(buy, Scene.Shown("LifePage(Clone)/Frame/Button-Buy"));
        Assert.Equal(video, Scene.Shown("LifePage(Clone)/Frame/Button-Video"));
        Assert.Equal(timer, Scene.Shown("LifePage(Clone)/Frame/Timer"));
    }

    [Fact]
    public void LivesPageVideoAddsOne()
    {
        Scene.Reset();
        Scene.SaveLivesFullIn(1500);
        Scene.LevelList();
        Scene.Click("LifeBar");
        Scene.Click("LifePage(Clone)/Frame/Button-Video");
        Assert.Equal("exit", (string)Assert.Single(Scene.Calls(3))["stringValue"]);
        Assert.Equal(1, PowerManager.main.CurrentPowerCount);
        Assert.Equal("1", Scene.Text("LifePage(Clone)/Frame/Icon/Text"));
        Assert.True(Scene.Shown("LifePage(Clone)/Frame/Button-Ok"));
        Assert.False(Scene.Shown("LifePage(Clone)/Frame/Button-Buy"));
    }
}
