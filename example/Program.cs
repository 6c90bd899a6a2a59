using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does Unity's part. Registers the scenes, loads LoadingScene, runs frames and reads one command a
/// line from standard input.
/// Settings: GAME_DATA_PATH (the data folder, default ./data), GAME_DEBUG_BUILD (1 for a debug build),
/// GAME_BALANCE_SERVER (the balance server, default http://127.0.0.1:8080).
/// </summary>
public static class Program
{
    public static void Main()
    {
        Application.persistentDataPath = Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? "data");
        Application.identifier = "com.example.arcadegame";
        Application.productName = "Arcade game";
        Scenes.Register(Environment.GetEnvironmentVariable("GAME_DEBUG_BUILD") == "1",
                        Environment.GetEnvironmentVariable("GAME_BALANCE_SERVER") ?? "http://127.0.0.1:8080");
        Start();
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
            Execute(line);
        if (!Host.QuitRequested)
            Application.Quit();
    }

    /// <summary>Loads LoadingScene and runs frames until it has handed on to the first scene of the game.</summary>
    public static void Start()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("LoadingScene");
        var gameScenes = new[] { "PlayScene", "StartScene" };
        for (int i = 0; i < 600 && !gameScenes.Contains(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name); i++)
            Host.Frame();
    }

    public static void Execute(string line)
    {
        var words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        var argument = words.Length > 1 ? words[1] : string.Empty;
        switch (words[0])
        {
            case "wait":
                Host.RunFor(seconds(argument));
                Console.WriteLine("> waited " + argument + " s");
                break;
            case "tap":
                press(0);
                Console.WriteLine("> tapped");
                break;
            case "hold":
                press(seconds(argument));
                Console.WriteLine("> held " + argument + " s");
                break;
            case "back":
                Input.SetKey(KeyCode.Escape, true);
                Host.Frame();
                Input.SetKey(KeyCode.Escape, false);
                Host.Frame();
                Console.WriteLine("> back");
                break;
            case "press":
                var button = Host.Objects.Where(t => Host.IsLive(t)).Select(t => t.GetComponent<Button>())
                    .FirstOrDefault(t => t != null && (t.name == argument || t.GetComponentInChildren<Text>()?.text == argument));
                if (button == null)
                {
                    Console.WriteLine("> no active button " + argument);
                    break;
                }
                button.onClick.Invoke();
                Host.Frame();
                Console.WriteLine("> pressed " + argument);
                break;
            case "show":
                show();
                break;
            case "quit":
                Application.Quit();
                break;
            default:
                Console.WriteLine("> commands: wait SECONDS, tap, hold SECONDS, back, press NAME, show, quit");
                break;
        }
    }

    private static float seconds(string text)
    {
        return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : 1;
    }

    /// <summary>Presses the screen for a frame, or for some seconds, then lets go.</summary>
    private static void press(float seconds)
    {
        Input.SetMouseButton(true);
        Host.Frame();
        Host.RunFor(seconds);
        Input.SetMouseButton(false);
        Host.Frame();
    }

    private static void show()
    {
        var live = Host.Objects.Where(t => Host.IsLive(t)).ToList();
        Console.WriteLine("> scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Console.WriteLine("  dialogs: " + string.Join(", ", live.Select(t => t.GetComponent<Dialog>()).Where(t => t != null && t.IsOpened).Select(t => t.name)));
        var camera = live.Select(t => t.GetComponent<Camera>()).FirstOrDefault(t => t != null);
        if (camera != null)
            Console.WriteLine("  camera: " + camera.backgroundColor);
        var gun = live.FirstOrDefault(t => t.GetComponent<Gun>() != null);
        if (gun != null)
            Console.WriteLine("  gun angle: " + gun.transform.rotation.eulerAngles.z.ToString("F0") + ", enemies: " + live.Count(t => t.GetComponent<Enemy>() != null));
        Console.WriteLine("  images: " + string.Join(", ", live.Select(t => t.GetComponent<Image>()).Where(t => t != null)
            .Select(t => t.name + (t.sprite == null ? string.Empty : "=" + t.sprite.name))));
        foreach (var text in live.Select(t => t.GetComponent<Text>()).Where(t => t != null && t.text != string.Empty))
            Console.WriteLine("  " + text.name + ": " + text.text);
    }
}
