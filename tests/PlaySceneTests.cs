/*
 * Plays levels through the host and checks the play-scene rules: winning, ads, splitting and
 * bouncing enemies, the gun's turning and pausing, new-enemy info, the second chance, hints, the
 * back key, rate-us, the debug panel and the background. Most tests edit the balance with
 * SaveBalance and open enemy types in advance, so that no info dialog pauses play.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlaySceneTests : GameTest
{
    /// <summary>
    /// Live enemies with the given type id, read from their components.
    /// </summary>
    private static Enemy[] enemies(int typeId)
    {
        return Host.Objects.Where(Host.IsLive).Select(t => t.GetComponent<Enemy>()).Where(t => t != null && t.Type.Id == typeId).ToArray();
    }

    [Fact]
    public void TheGunKillsIncomingEnemiesForStarsAndTheLevelIsWon()
    {
        Play(1, false, 1);
        Host.RunFor(12);
        Assert.True(PlayerData.DeadEnemies > 0);
        Assert.True(PlayerData.Stars > 0);
        Assert.Equal(PlayerData.Stars.ToString(), TextOf("Stars"));

        // Level 1 is won with 4 kills and the level number is already 2. With the shipped
        // InterstitialADSLevel of 3, going on shows no ad.
        Host.RunFor(30);
        Assert.True(IsOpen("LevelComplete"));
        Assert.Equal(2, PlayerData.LevelNumber);
        Assert.Equal(4, PlayerData.DeadEnemies);
        Assert.Equal("+" + PlayerData.Stars, TextOf("StarsWon"));
        Assert.Contains("[Analytics] event Done / Level / 1", Log.ToString());
        Run("press NextLevel", "wait 0.1");
        Assert.Equal("StartScene", Scene);
        Assert.DoesNotContain("[Ads] interstitial shown", Log.ToString());
    }

    [Fact]
    public void PastTheInterstitialLevelNextShowsAnAd()
    {
        // With InterstitialADSLevel lowered to 1, NextLevel after level 1 shows an interstitial.
        SaveBalance("\"InterstitialADSLevel\": \"3\"", "\"InterstitialADSLevel\": \"1\"");
        Play(1, false, 1);
        Assert.True(RunUntil(() => IsOpen("LevelComplete")));
        Run("press NextLevel");
        Assert.Contains("[Ads] interstitial shown", Log.ToString());
    }

    [Fact]
    public void ASplitterBreaksIntoItsParts()
    {
        // Replace changes every level whose enemy list is just [1], so level 1 spawns splitters.
        // Their Division of {1, 1} yields two type-1 enemies.
        SaveBalance("\"EnemiesTypes\": [1] }", "\"EnemiesTypes\": [3] }");
        Play(1, false, 1, 3);
        EnemyType divided = null;
        ActionController.EnemyDivide += type => divided = type;
        Assert.True(RunUntil(() => divided != null));
        Assert.Equal(3, divided.Id);
        Assert.Equal(2, enemies(1).Length);
    }

    [Fact]
    public void ABouncerIsPushedBackByAHit()
    {
        SaveBalance("\"EnemiesTypes\": [1] }", "\"EnemiesTypes\": [4] }");
        Play(1, false, 4);
        Host.RunFor(1);
        var bouncer = enemies(4).Single();
        var distance = bouncer.transform.position.magnitude;
        var bullet = ObjectsPool.Instance.GetBullet();
        // A bullet placed on the bouncer hits it next frame. The bouncer ends more than 0.4
        // farther from the origin and stays alive.
        bullet.Init(1, 0, bouncer.transform.position);
        Host.Frame();
        Assert.True(bouncer.transform.position.magnitude > distance + 0.4f);
        Assert.Single(enemies(4));
    }

    [Fact]
    public void ATapTurnsTheGunTheOtherWayAndPauseStopsAndResumes()
    {
        Play(2, false, 1, 2);
        // A negative GunTurn means clockwise turning. A tap reverses it, a double tap leaves it,
        // and holding the button for 0.4 s stops the gun while held.
        Assert.True(GunTurn(0.5f) < 0);
        Run("tap");
        Assert.True(GunTurn(0.5f) > 0);
        Run("tap", "tap");
        Assert.True(GunTurn(0.5f) > 0);
        Input.SetMouseButton(true);
        Host.RunFor(0.4f);
        Assert.Equal(0, GunTurn(0.5f));
        Input.SetMouseButton(false);

        Run("press Pause");
        Assert.True(GameController.Instance.IsPause);
        Assert.True(IsActive("PauseBig"));
        Assert.Equal(0, GunTurn(1));
        Run("press Pause");
        Assert.False(GameController.Instance.IsPause);
        Assert.NotEqual(0, GunTurn(0.5f));
    }

    [Fact]
    public void ANewEnemyTypePausesAndShowsItsInfoUntilOk()
    {
        // With no enemy types opened, the first Crawler opens its info dialog with a pause, and
        // type 1 is recorded as open.
        Play(1);
        Host.RunFor(0.2f);
        Assert.True(IsOpen("EnemyInfo"));
        Assert.True(GameController.Instance.IsPause);
        Assert.Equal("Crawler", TextOf("EnemyName"));
        Assert.Equal("(weak, slow)", TextOf("SpeedAndHP"));
        Assert.Equal(new[] { 1 }, PlayerData.OpenEnemies);
        Run("press Ok");
        Assert.False(GameController.Instance.IsPause);
        Assert.False(IsOpen("EnemyInfo"));
    }

    [Fact]
    public void ASecondChanceVideoStartsTheNukeAndASecondDeathEndsTheGame()
    {
        // With start damage at 0 the gun does no harm, so level 7 is lost and Proceed offers a
        // second chance.
        SaveBalance("\"StartDamage\": \"1.0\"", "\"StartDamage\": \"0.0\"");
        Play(7, false, 1, 2, 3, 4);
        Assert.True(RunUntil(() => IsOpen("Proceed")));
        // After the video the counter shows 3, and 5 seconds later play resumes with stars earned
        // despite the zero damage.
        Run("press ShowRewardedVideo", "wait 1");
        Assert.Contains("[Ads] rewarded video shown", Log.ToString());
        Assert.Contains("[Analytics] event SecondChance / Yes / 7", Log.ToString());
        Assert.Equal("3", TextOf("Counter"));
        Host.RunFor(5);
        Assert.False(GameController.Instance.IsPause);
        Assert.True(PlayerData.Stars > 0);

        // The second loss goes straight to GameOver, and after 3 seconds the start scene loads
        // with the level lowered from 7 to 6.
        Assert.True(RunUntil(() => IsOpen("GameOver")));
        Assert.False(IsOpen("Proceed"));
        Host.RunFor(3);
        Assert.Equal("StartScene", Scene);
        Assert.Equal(6, PlayerData.LevelNumber);
        Assert.Contains("[Analytics] event Lose / Level / 7", Log.ToString());
    }

    [Fact]
    public void NoToTheSecondChanceShowsTheGameOverHint()
    {
        SaveBalance("\"StartDamage\": \"1.0\"", "\"StartDamage\": \"0.0\"");
        Play(2, false, 1, 2);
        Assert.True(RunUntil(() => IsOpen("Proceed")));
        // With no stars the hint asks for more and losing drops level 2 to 1. With 50 stars the
        // hint points to the upgrade menu.
        Run("press EndGame");
        Assert.True(IsOpen("GameOver"));
        Assert.Equal("Collect more stars for upgrades", TextOf("Hint"));
        Run("press Lose", "wait 0.5");
        Assert.Equal("StartScene", Scene);
        Assert.Equal(1, PlayerData.LevelNumber);

        PlayerData.Stars = 50;
        Play(2);
        Assert.True(RunUntil(() => IsOpen("Proceed")));
        Run("press EndGame");
        Assert.Equal("Upgrade your gun in the menu", TextOf("Hint"));
    }

    [Fact]
    public void TheBackKeyPausesForBackToMenu()
    {
        Play(2, false, 1, 2);
        // Back opens BackToMenu and pauses, and Close resumes. Back from there leaves for the
        // start scene and counts the level as lost.
        Run("back");
        Assert.True(IsOpen("BackToMenu"));
        Assert.True(GameController.Instance.IsPause);
        Run("press Close");
        Assert.False(GameController.Instance.IsPause);
        Run("back", "press Back", "wait 0.1");
        Assert.Equal("StartScene", Scene);
        Assert.Contains("[Analytics] event Lose / Level / 2", Log.ToString());
    }

    [Fact]
    public void RateUsOpensAtItsLevelsUntilRated()
    {
        // A new data folder starts with NeedRateUs set. At level 4 Later keeps it set; at level 9
        // Rate clears it, so the dialog stops opening.
        PlayerData.LevelNumber = 4;
        StartGame();
        Run("press Play", "wait 0.1");
        Assert.True(IsOpen("RateUs"));
        Assert.True(GameController.Instance.IsPause);
        Run("press Later");
        Assert.False(GameController.Instance.IsPause);
        Assert.True(PlayerData.NeedRateUs);

        PlayerData.LevelNumber = 9;
        StartGame();
        Run("press Play", "wait 0.1", "press Rate");
        Assert.False(PlayerData.NeedRateUs);
        Assert.Contains("[Analytics] event RateUsDialog / Click / Rate", Log.ToString());

        StartGame();
        Run("press Play", "wait 0.1");
        Assert.False(IsOpen("RateUs"));
    }

    [Fact]
    public void TheDebugPanelEditsValuesAndClearsSavedData()
    {
        Play(1, false, 1);
        Assert.False(IsActive("OpenDebug"));

        // The debug button exists only in a debug build. Restarting stops the analytics session,
        // and no game start is reported after that.
        StartGame(true);
        Assert.Contains("[Analytics] session stopped", Log.ToString());
        Assert.DoesNotContain("[Analytics] event Start / Game", Log.ToString().Split("session stopped")[1]);
        Run("press OpenDebug", "wait 0.1");
        Assert.Equal("1", TextOf("ConfigVersion"));
        // + raises GunAngularSpeed to 2. ClearSavedData deletes the saved keys and goes to the
        // loading scene.
        Run("press +", "press >");
        Assert.Equal(2, PlayerData.GunAngularSpeed);
        Assert.Equal("1. LUT1", Texts("RowText").Last());
        Run("press ClearSavedData");
        Assert.Equal("LoadingScene", Scene);
        Assert.False(PlayerPrefs.HasKey("GunAngularSpeed"));
    }

    [Fact]
    public void TheBackgroundColourChangesOverTime()
    {
        Play(1);
        // The camera background colour differs after 5 seconds of play.
        var camera = Find<Camera>();
        var colour = camera.backgroundColor;
        Host.RunFor(5);
        Assert.NotEqual(colour, camera.backgroundColor);
    }
}
