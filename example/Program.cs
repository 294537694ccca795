// The host's part (what the engine does in a real build): loads a scene -- the GameManager object with
// LuaFramework.Main, the main camera and a copy of the view UI/<scene> -- then runs the player loop on
// console commands.
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Host.LoadPrefs();
        new GameObject("GameManager").AddComponent<LuaFramework.Main>();
        var camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>().orthographic = true;
        UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UI/" + (args.Length > 0 ? args[0] : "HomePage")));
        Host.RunConsole(Console.In);
    }
}
