// Builds the objects of a scene in code for each test, as the example does.
using System;
using System.IO;
using CnControls;
using UnityEngine;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class World
{
    public static string save;

    /// <summary>A new run from the save folder (a fresh one when null), the game's statics at their
    /// start, and the data object after its first frame: signed in as the Facebook user, or
    /// refused when the user is "none".</summary>
    public static PlayfabFacebookAuthExample New(string user = null, string folder = null)
    {
        Environment.SetEnvironmentVariable("FB_USER_ID", user);
        Host.Load("Splash", "Main Menu", "Tutorial", "Main City", "Fantasy City", "Final Fight");
        Application.persistentDataPath = save = folder ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        MissionSystemHandler.currentlevel = 0;
        MissionSystemHandler.levelsystem = false;
        PlayerWantedLevelHandler.wantedlevel = 0;
        KillingPeopleWithAchiement.killpeoplewithweapon = false;
        foreach (string axis in new[] { "Vertical", "Horizontal", "Vertical_2", "Horizontal_2" })
            CnInputManager.SetAxis(axis, 0);
        PlayfabFacebookAuthExample data = new GameObject("Data").AddComponent<PlayfabFacebookAuthExample>();
        Host.Frame();
        return data;
    }

    public static GameObject Obj(string name, GameObject parent = null, bool active = true, string tag = "Untagged")
    {
        GameObject g = new GameObject(name) { tag = tag };
        g.transform.SetParent(parent?.transform);
        g.SetActive(active);
        return g;
    }

    /// <summary>Adds a component with its fields set before its OnEnable, as a scene sets them.</summary>
    public static T Add<T>(GameObject g, Action<T> set) where T : Component, new()
    {
        bool active = g.activeSelf;
        g.SetActive(false);
        T c = g.AddComponent<T>();
        set(c);
        g.SetActive(active);
        return c;
    }

    public static Text Label(GameObject parent, string name = "Label") => Obj(name, parent).AddComponent<Text>();

    public static void Run(float seconds)
    {
        for (float t = 0; t < seconds; t += 0.02f)
            Host.Frame();
    }

    /// <summary>What the action logged.</summary>
    public static string Log(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try { action(); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }
}
