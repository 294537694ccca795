// Test helper: a clean scene loaded the way example/Program.cs loads it, and short-hands for the
// host, the saved lives and the SDK calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Newtonsoft.Json.Linq;
using PribeZa.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Scene
{
    /// <summary>A fresh install: no objects, pages, saved data or SDK state.</summary>
    public static void Reset()
    {
        Restart();
        PlayerPrefs.DeleteAll();
        NativeSdk.ResetDefaults();
    }

    /// <summary>The process ends (saved data stays): every object and page is gone.</summary>
    public static void Restart()
    {
        Host.Reset();
        TTUIPage.allPages.Clear();
    }

    /// <summary>Loads the scene as the example does, then runs the given seconds.</summary>
    public static void Start(string scene = "HomePage", float run = 1)
    {
        new GameObject("GameManager").AddComponent<LuaFramework.Main>();
        var camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>().orthographic = true;
        Object.Instantiate(Resources.Load<GameObject>("UI/" + scene));
        Host.Run(run);
    }

    /// <summary>A fresh install at the given current level, scene loaded.</summary>
    public static void Load(string scene = "HomePage", int level = 1)
    {
        Reset();
        if (level > 1) InitScript.SetCurrentLevel(level);
        Start(scene);
    }

    /// <summary>The level list of a returning player (today's login reward taken unless told).</summary>
    public static void LevelList(int level = 3, bool rewardTaken = true)
    {
        if (rewardTaken) InitScript.SetContinueLoginRewardGot(DateTime.Now, true);
        InitScript.SetCurrentLevel(level);
        Start();
        Click("Buttons/Button-Play");
    }

    /// <summary>
    /// Saves lives as PowerManager does: full after the given seconds from now. Dates are kept to
    /// whole seconds, so this waits for an early point in a second and saves the whole second just
    /// past now + seconds: at load, seconds and a fraction are left.
    /// </summary>
    public static void SaveLivesFullIn(int seconds)
    {
        while (DateTime.Now.Millisecond < 100 || DateTime.Now.Millisecond >= 500) Thread.Sleep(5);
        DateTime now = DateTime.Now;
        PlayerPrefs.SetInt(PowerManager.KEY_POWER_COUNT, 0);
        SaveDate(now.AddMilliseconds(-now.Millisecond).AddSeconds(seconds + 1), PowerManager.KEY_POWER_YEAR,
            PowerManager.KEY_POWER_MONTH, PowerManager.KEY_POWER_DAY, PowerManager.KEY_POWER_HOUR,
            PowerManager.KEY_POWER_MINUTE, PowerManager.KEY_POWER_SECOND);
    }

    /// <summary>Saves a date under six keys, year to second, as PowerManager keeps its dates.</summary>
    public static void SaveDate(DateTime date, params string[] keys)
    {
        int[] parts = { date.Year, date.Month, date.Day, date.Hour, date.Minute, date.Second };
        for (int i = 0; i < 6; i++) PlayerPrefs.SetInt(keys[i], parts[i]);
    }

    public static GameObject Find(string path) { return Host.Find(path); }

    public static bool Shown(string path) { return Host.Find(path) != null; }

    /// <summary>Clicks the active object at path (it must be there) and runs the given seconds.</summary>
    public static void Click(string path, float run = 1)
    {
        GameObject go = Host.Find(path);
        Assert.True(go != null, "not shown: " + path);
        Host.Click(go);
        Host.Run(run);
    }

    public static string Text(string path)
    {
        GameObject go = Host.Find(path);
        Assert.True(go != null, "not shown: " + path);
        return go.GetComponent<Text>().text;
    }

    /// <summary>The data of the SDK calls with that id, in order (null data as an empty object).</summary>
    public static List<JObject> Calls(int id)
    {
        return NativeSdk.Calls.Where(c => c.Key == id)
            .Select(c => c.Value == null ? new JObject() : JObject.Parse(c.Value)).ToList();
    }

    /// <summary>The analytics events sent through the SDK, in order.</summary>
    public static List<string> Events()
    {
        return Calls(SDKMsgID.Event).Select(c => (string)c["stringValue"]).ToList();
    }
}
