using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh world: no objects, no events, a new empty data folder; the log is captured.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
    protected readonly StringWriter Log = new StringWriter();
    private readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        Console.SetOut(Log);
        Host.Reset();
        ActionController.Clear();
        Application.persistentDataPath = DataPath;
        Application.platform = RuntimePlatform.Android;
        Balance.InitData();
        UnityEngine.Random.InitState(1);
    }

    /// <summary>(Re)starts the game as example/ does, with nothing listening at the balance server.</summary>
    protected void StartGame(bool debugBuild = false, string balanceServer = "http://127.0.0.1:9")
    {
        Host.Reset();
        ActionController.Clear();
        StartScreen.PrevLevel = -1;
        Scenes.Register(debugBuild, balanceServer);
        Program.Start();
        Host.Frame();
    }

    protected static void Run(params string[] commands)
    {
        foreach (var command in commands)
            Program.Execute(command);
    }

    /// <summary>Plays a new game at a level, past the first-visit dialogs unless asked for.</summary>
    protected void Play(int level, bool tutorial = false, params int[] openEnemies)
    {
        PlayerData.LevelNumber = level;
        PlayerData.NeedTutorial = tutorial;
        PlayerData.NeedRateUs = false;
        foreach (var type in openEnemies)
            PlayerData.AddToOpenEnemies(type);
        StartGame();
        if (Scene == "StartScene")
            Run("press Play", "wait 0.05");
    }

    /// <summary>Runs frames until the condition holds, for at most some seconds; tells whether it held.</summary>
    protected static bool RunUntil(Func<bool> condition, float seconds = 60)
    {
        for (float t = 0; t < seconds && !condition(); t += Host.TimeStep)
            Host.Frame();
        return condition();
    }

    /// <summary>Saves a balance.json, made from the shipped one, in the data folder, where the game prefers it.</summary>
    protected static void SaveBalance(string from, string to)
    {
        var shipped = Resources.Load<TextAsset>("balance").text;
        Assert.Contains(from, shipped);
        File.WriteAllText(Balance.PathToBalance, shipped.Replace(from, to));
        Balance.InitData();
    }

    /// <summary>How far the gun turns in some seconds, in degrees, positive anticlockwise.</summary>
    protected static float GunTurn(float seconds)
    {
        var gun = Find<Gun>().transform;
        var before = gun.rotation.eulerAngles.z;
        Host.RunFor(seconds);
        return (gun.rotation.eulerAngles.z - before + 540) % 360 - 180;
    }

    protected static bool IsActive(string name)
    {
        return Host.Objects.Any(t => Host.IsLive(t) && t.name == name);
    }

    protected static string[] Texts(string name)
    {
        return Host.Objects.Where(t => Host.IsLive(t) && t.name == name).Select(t => t.GetComponent<Text>().text).ToArray();
    }

    protected static string Scene { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; } }

    protected static T Find<T>()
    {
        return Host.Objects.Where(Host.IsLive).Select(t => t.GetComponent<T>()).FirstOrDefault(t => t != null);
    }

    protected static string TextOf(string name)
    {
        return Host.Objects.Where(t => Host.IsLive(t) && t.name == name).Select(t => t.GetComponent<Text>().text).FirstOrDefault();
    }

    protected static bool IsOpen(string dialog)
    {
        return Host.Objects.Any(t => t.name == dialog + "Dialog" && t.GetComponent<Dialog>().IsOpened);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Host.Reset();
        Directory.Delete(DataPath, true);
    }
}
