/*
 * Checks the tutorial on a fresh game (hand hint, tap dialog, hold dialog) and the start event
 * logged when PlayScene loads.
 */
using UnityEngine;
using Xunit;

public class TutorialTests : GameTest
{
    [Fact]
    public void TheHandTapsThenTheFirstTapBringsTheHoldDialogAndTheFirstHoldEndsIt()
    {
        StartGame();
        Run("wait 0.5");
        Assert.True(IsOpen("TutorialTap"));
        Run("press Ok", "press Close");
        // The sign of GunTurn must change within 0.7 s, so the gun turns one way and then back.
        Assert.True(GunTurn(0.3f) < 0);
        Host.RunFor(0.7f);
        Assert.True(GunTurn(0.3f) > 0);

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
        Assert.Contains("[Analytics] event Start / Game", Log.ToString());
    }
}
