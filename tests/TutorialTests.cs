using UnityEngine;
using Xunit;

public class TutorialTests : GameTest
{
    private static float gunTurn(float seconds)
    {
        var gun = Find<Gun>().transform;
        var before = gun.rotation.eulerAngles.z;
        Host.RunFor(seconds);
        return Mathf.Clamp((gun.rotation.eulerAngles.z - before + 540) % 360 - 180, -180, 180);
    }

    [Fact]
    public void TheHandTapsThenTheFirstTapBringsTheHoldDialogAndTheFirstHoldEndsIt()
    {
        StartGame();
        Run("wait 0.5");
        Assert.True(IsOpen("TutorialTap"));
        Run("press Ok", "press Close");
        Assert.True(gunTurn(0.3f) < 0);
        Host.RunFor(0.7f);
        Assert.True(gunTurn(0.3f) > 0);

        Run("tap");
        Assert.True(IsOpen("TutorialHold"));
        Run("press Close", "hold 0.5");
        Assert.False(Find<Tutorial>() != null);
        Assert.True(PlayerData.NeedTutorial);
    }

    [Fact]
    public void LoadingPlaySceneLogsTheGameStart()
    {
        StartGame();
        Host.Frame();
        Assert.Contains("[Analytics] event Start / Game", Log.ToString());
    }
}
