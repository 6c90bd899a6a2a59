/*
 * Starts the game as the host does and checks which scene it opens and how it fetches a remote
 * balance.
 */
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class LaunchTests : GameTest
{
    [Fact]
    public void ANewDataFolderStartsLevelOneAndASavedLevelTheStartScreen()
    {
        // With a new data folder, level 1 goes straight to the play scene, and its analytics start
        // event appears after one more frame.
        StartGame();
        Assert.Equal("PlayScene", Scene);
        Host.Frame();
        Assert.Contains("[Analytics] event Start / Level / 1", Log.ToString());

        PlayerData.LevelNumber = 3;
        StartGame();
        Assert.Equal("StartScene", Scene);
    }

    [Fact]
    public void ANewerRemoteBalanceIsSavedAndLoadedAndNoConnectionKeepsTheLocalOne()
    {
        // Nothing answers at the default balance server, so no balance.json is written and version
        // 1.0 stays.
        StartGame();
        Assert.False(File.Exists(Balance.PathToBalance));
        Assert.Equal(1.0, Balance.GetCurrVersion());

        var remote = Resources.Load<TextAsset>("balance").text.Replace("\"Version\": \"1.0\"", "\"Version\": \"2.0\"")
            .Replace("\"StartAngularSpeed\": \"90\"", "\"StartAngularSpeed\": \"120\"");
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:18932/");
        listener.Start();
        string asked = null;
        // The listener answers one request with the balance raised to version 2.0. The debug build
        // asks for the debug file, then saves and loads the newer balance.
        Task.Run(() =>
        {
            var context = listener.GetContext();
            asked = context.Request.Url.AbsolutePath;
            var body = Encoding.UTF8.GetBytes(remote);
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        });
        StartGame(true, "http://127.0.0.1:18932");
        Host.RunFor(0.5f);
        listener.Stop();

        Assert.Equal("/tapgun/balance_debug.json", asked);
        Assert.Equal(2.0, Balance.GetCurrVersion());
        Assert.Equal(120, Balance.StartAngularSpeed);
    }
}
