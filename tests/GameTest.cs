using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityStandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as a new run of the program on a new device: empty PlayerPrefs, the scripts'
/// statics as a fresh start has them, the given device language.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter Output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        Engine.PrefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid());
        Language("en-US");
        NewRun();
        Console.SetOut(Output);
    }

    /// <summary>No objects, and the scripts' statics as a start of the program has them.</summary>
    static void NewRun()
    {
        Engine.Reset();
        MiniGameManager.lastLevelPlayedIndex = MiniGameManager.sublevelIndex = MiniGameManager.lastLevelUnlocked = 0;
        MiniGameManager.gameFinished = false;
        GlobalVariables.levelIsLoading = false;
        typeof(InertEnable).GetField("intime", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
        typeof(guoneishow).GetField("hasshow", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        FileManager.addht.Clear();
    }

    protected static void Language(string culture)
    {
        CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.CurrentUICulture = new CultureInfo(culture);
    }

    /// <summary>Starts the program as the example does; inMap runs when the map's objects are built, before they wake.</summary>
    protected static void Start(Action inMap = null)
    {
        Scenes.Register();
        Action build = Engine.Scenes[Scenes.Map];
        if (inMap != null) Engine.Scenes[Scenes.Map] = () => { build(); inMap(); Engine.Scenes[Scenes.Map] = build; };
        Engine.LoadSceneNow(Scenes.Map);
        Engine.Frame();
    }

    /// <summary>A restart of the program: the objects and statics go, PlayerPrefs' file stays.</summary>
    protected static void Restart(Action inMap = null)
    {
        NewRun();
        Start(inMap);
    }

    protected static void Do(params string[] commands)
    {
        foreach (string command in commands) Program.Command(command);
    }

    protected static GameObject Find(string path) { return GameObject.Find(path); }
    protected static T Get<T>(string path) { return GameObject.Find(path).GetComponent<T>(); }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(Engine.PrefsFile);
        Assert.Empty(Engine.Errors);
    }
}
