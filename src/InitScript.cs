using System;
using System.Globalization;
using FruitGarden;
using UnityEngine;

/// <summary>
/// The player's saved progress and purchases, kept in PlayerPrefs.
/// </summary>
public static class InitScript
{
    private const string KEY_CURRENT_LEVEL = "InitScript.CurrentLevel";
    private const string KEY_STAR_COUNT = "InitScript.StarCount.";
    private const string KEY_COINS = "InitScript.Coins";
    private const string KEY_PROP = "InitScript.Prop.";
    private const string KEY_TOTAL_PAY_TIMES = "InitScript.TotalPayTimes";
    private const string KEY_SUM_OF_CONSUMPTION = "InitScript.SumOfConsumption";
    private const string KEY_REMOVE_ADS = "InitScript.RemoveAds";
    private const string KEY_STAR_REWARD = "InitScript.StarRewardHasGet.";
    private const string KEY_LOGIN_DATE = "InitScript.LoginRewardDate";
    private const string KEY_LOGIN_DAY = "InitScript.LoginRewardDay";
    private const string KEY_LOGIN_GOT = "InitScript.LoginRewardGot";
    private const string KEY_GAME_WIN_REWARD = "InitScript.GameWinReward.";
    private const string KEY_SHOW_RATE = "InitScript.ShowRate.";
    private const string KEY_FIRST_SHOW_RATE = "InitScript.FirstShowRate";
    private const string KEY_HEAD_IMAGE = "InitScript.HeadImage.";

    private const string DATE_FORMAT = "yyyy-MM-dd";

    /// <summary>
    /// The highest level the player may play; 1 for a new player.
    /// </summary>
    public static int GetCurrentLevel()
    {
        return PlayerPrefs.GetInt(KEY_CURRENT_LEVEL, 1);
    }

    public static void SetCurrentLevel(int level)
    {
        PlayerPrefs.SetInt(KEY_CURRENT_LEVEL, level);
    }

    /// <summary>
    /// The number of levels loaded.
    /// </summary>
    public static int GetMaxLevel()
    {
        return LevelDataManager.main.LevelCount;
    }

    /// <summary>
    /// The stars won on the level, or -1 when it has no result.
    /// </summary>
    public static int GetStarCount(int level)
    {
        return PlayerPrefs.GetInt(KEY_STAR_COUNT + level, -1);
    }

    public static void SetStarCount(int level, int stars)
    {
        PlayerPrefs.SetInt(KEY_STAR_COUNT + level, stars);
    }

    public static int GetCoinsCount()
    {
        return PlayerPrefs.GetInt(KEY_COINS, 0);
    }

    /// <summary>
    /// Adds (or, negative, takes) coins.
    /// </summary>
    public static void AddCoinsCount(int count)
    {
        PlayerPrefs.SetInt(KEY_COINS, GetCoinsCount() + count);
    }

    public static void AddProp(PropType type, int count)
    {
        string key = KEY_PROP + type;
        PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key, 0) + count);
    }

    public static void AddTotalPayTimes(int times)
    {
        PlayerPrefs.SetInt(KEY_TOTAL_PAY_TIMES, GetTotalPayTimes() + times);
    }

    public static int GetTotalPayTimes()
    {
        return PlayerPrefs.GetInt(KEY_TOTAL_PAY_TIMES, 0);
    }

    /// <summary>
    /// Adds a purchase's price to the money the player has spent.
    /// </summary>
    public static void AddSumOfConsumption(float price)
    {
        PlayerPrefs.SetFloat(KEY_SUM_OF_CONSUMPTION, PlayerPrefs.GetFloat(KEY_SUM_OF_CONSUMPTION, 0f) + price);
    }

    public static bool GetRemoveAds()
    {
        return PlayerPrefs.GetInt(KEY_REMOVE_ADS, 0) == 1;
    }

    public static void SetRemoveAds(bool removed)
    {
        PlayerPrefs.SetInt(KEY_REMOVE_ADS, removed ? 1 : 0);
    }

    /// <summary>
    /// Whether the star reward at index (0..2) of the level group was taken.
    /// </summary>
    public static bool GetStarRewardHasGet(int group, int index)
    {
        return PlayerPrefs.GetInt(KEY_STAR_REWARD + group + "." + index, 0) == 1;
    }

    /// <summary>
    /// Records the star reward at index (0..2) of the level group as taken.
    /// </summary>
    public static void SetStarRewardHasGet(int group, int index)
    {
        PlayerPrefs.SetInt(KEY_STAR_REWARD + group + "." + index, 1);
    }

    /// <summary>
    /// Records the day's login reward as taken (or not) on that date, with the login day it was for.
    /// </summary>
    public static void SetContinueLoginRewardGot(DateTime date, bool got)
    {
        int day = GetLoginDayOn(date.Date);
        PlayerPrefs.SetString(KEY_LOGIN_DATE, DateKey(date));
        PlayerPrefs.SetInt(KEY_LOGIN_DAY, day);
        PlayerPrefs.SetInt(KEY_LOGIN_GOT, got ? 1 : 0);
    }

    /// <summary>
    /// The day of the player's run of consecutive logins, from 1: the day of the last claim when it
    /// was today, the next day when it was yesterday, else 1.
    /// </summary>
    public static int GetLoginDay()
    {
        return GetLoginDayOn(DateTime.Now.Date);
    }

    public static bool IsTodayLoginRewardGot()
    {
        return PlayerPrefs.GetString(KEY_LOGIN_DATE, "") == DateKey(DateTime.Now)
            && PlayerPrefs.GetInt(KEY_LOGIN_GOT, 0) == 1;
    }

    private static int GetLoginDayOn(DateTime day)
    {
        string lastDate = PlayerPrefs.GetString(KEY_LOGIN_DATE, "");
        if (lastDate == DateKey(day))
        {
            return PlayerPrefs.GetInt(KEY_LOGIN_DAY, 1);
        }
        if (lastDate == DateKey(day.AddDays(-1)))
        {
            return PlayerPrefs.GetInt(KEY_LOGIN_DAY, 1) + 1;
        }
        return 1;
    }

    private static string DateKey(DateTime date)
    {
        return date.ToString(DATE_FORMAT, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Whether the coins for winning the level were granted.
    /// </summary>
    public static bool GetHasGetGameWinReward(int level)
    {
        return PlayerPrefs.GetInt(KEY_GAME_WIN_REWARD + level, 0) == 1;
    }

    public static void SetHasGetGameWinReward(int level)
    {
        PlayerPrefs.SetInt(KEY_GAME_WIN_REWARD + level, 1);
    }

    /// <summary>
    /// True while the rate page was not yet shown after the level.
    /// </summary>
    public static bool CheckShowRate(int level)
    {
        return PlayerPrefs.GetInt(KEY_SHOW_RATE + level, 0) == 0;
    }

    public static void SetShowRate(int level)
    {
        PlayerPrefs.SetInt(KEY_SHOW_RATE + level, 1);
    }

    /// <summary>
    /// True until the player has rated the game or declined to.
    /// </summary>
    public static bool CheckFirstShowRate()
    {
        return PlayerPrefs.GetInt(KEY_FIRST_SHOW_RATE, 0) == 0;
    }

    public static void SetFirstShowRate()
    {
        PlayerPrefs.SetInt(KEY_FIRST_SHOW_RATE, 1);
    }

    /// <summary>
    /// True while the player has not passed level 1.
    /// </summary>
    public static bool CheckFirstPlay()
    {
        return GetCurrentLevel() == 1;
    }

    /// <summary>
    /// The head image kept for a rank player, or -1 when none is.
    /// </summary>
    public static int GetPlayerHeadImageIndex(string id)
    {
        return PlayerPrefs.GetInt(KEY_HEAD_IMAGE + id, -1);
    }

    public static void SetPlayerHeadImageIndex(string id, int index)
    {
        PlayerPrefs.SetInt(KEY_HEAD_IMAGE + id, index);
    }
}
