using System;

/// <summary>
/// The game's events. Each has an empty default, so it can be raised with no subscribers; Clear sets them all
/// back before a scene is loaded.
/// </summary>
public static class ActionController
{
    public static Action StartGame, EndGame;
    public static Action MenuRateClick, MenuShareClick, MenuNoAdsClick;
    public static Action RateUsDialogRateClick, RateUsDialogLaterClick;
    public static Action Shot, PauseGame, ContinueGame, EnemyHPChanged, Died, RunNuke;
    public static Action SoundClick2, SoundPop, StarsChanged;
    public static Action<int, float> LevelLoaded;
    public static Action<int> LevelDone, LevelLose, OpenEnemyInfoDialog, OpenLevelCompleteDialog;
    public static Action<string, int> GunUpgrade, SecondChanceButtonClick;
    public static Action<string, double> AfterPurchasing;
    public static Action<string, Action> OpenTutorialDialog;
    public static Action<EnemyType> EnemyDied, EnemyDivide;
    public static Action<bool> ChangeSoundsState;

    static ActionController()
    {
        Clear();
    }

    public static void Clear()
    {
        StartGame = EndGame = () => { };
        MenuRateClick = MenuShareClick = MenuNoAdsClick = () => { };
        RateUsDialogRateClick = RateUsDialogLaterClick = () => { };
        Shot = PauseGame = ContinueGame = EnemyHPChanged = Died = RunNuke = () => { };
        SoundClick2 = SoundPop = StarsChanged = () => { };
        LevelLoaded = (level, levelTime) => { };
        LevelDone = LevelLose = OpenEnemyInfoDialog = OpenLevelCompleteDialog = level => { };
        GunUpgrade = SecondChanceButtonClick = (name, value) => { };
        AfterPurchasing = (item, price) => { };
        OpenTutorialDialog = (name, action) => { };
        EnemyDied = EnemyDivide = type => { };
        ChangeSoundsState = isOn => { };
    }
}
