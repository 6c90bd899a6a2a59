/*
 * Keeps one persistent analytics object across scenes and turns game events into analytics events.
 * Awake configures the tracker with the app's identifier, version, product name and per-platform
 * tracking codes. Start then subscribes handlers to the static ActionController events. Each
 * handler logs a category, an action and a label with a value of 0. The session is stopped when
 * the object is destroyed.
 */
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour
{
    public static GoogleAnalytics Instance;
    public GoogleAnalyticsV3 Analytics;

    private void Awake()
    {
        // Sets the static instance and keeps the object alive across scene loads, so the
        // subscriptions made in Start stay in effect.
        Instance = this;
        DontDestroyOnLoad(gameObject);

        // These tracker fields are set in Awake so they are in place before the tracker is used
        // during Start.
        Analytics.bundleIdentifier = Application.identifier;
        Analytics.bundleVersion = Application.version;
        Analytics.productName = Application.productName;
        Analytics.IOSTrackingCode = "UA-XXXXXXXXX-1";
        Analytics.androidTrackingCode = "UA-XXXXXXXXX-2";
        Analytics.otherTrackingCode = "UA-XXXXXXXXX-3";
		Analytics.sendLaunchEvent = true;
        Analytics.logLevel = GoogleAnalyticsV3.DebugMode.VERBOSE;
    }

    public void Start()
    {
        // Subscribing here rather than in Awake runs after every object's Awake has completed.
        Subscribe();
    }

    public void Subscribe()
    {
        // Start Game - End Game
        ActionController.StartGame += () => 
        { 
            // Game-level events use an empty label, because they carry no parameters.
            Analytics.LogEvent("Start", "Game", string.Empty, 0);
        };

        ActionController.EndGame += () => 
        { 
            Analytics.LogEvent("End", "Game", string.Empty, 0);
        };

        // Start Level - Lose Level - Done Level
        ActionController.LevelLoaded += (levelNumber, levelTime) => 
        {
            // Only the level number is logged, and the level time passed with the event is
            // ignored.
            Analytics.LogEvent("Start", "Level", levelNumber.ToString(), 0);
        };

        ActionController.LevelDone += (levelNumber) => 
        { 
            Analytics.LogEvent("Done", "Level", levelNumber.ToString(), 0);
        };

        ActionController.LevelLose += (levelNumber) => 
        { 
            Analytics.LogEvent("Lose", "Level", levelNumber.ToString(), 0);
        };

        // Gun
        ActionController.GunUpgrade += (name, value) =>
        {
            Analytics.LogEvent("GunUpgrade", name, value.ToString(), 0);
        };

        // Second Chance
        ActionController.SecondChanceButtonClick += (value, levelNumber) => 
        {
            // The action is the button's answer string, such as "Yes" or "No" from ProceedDialog,
            // and the label is the level number.
            Analytics.LogEvent("SecondChance", value, levelNumber.ToString(), 0);
        };

        // Menu
        ActionController.MenuRateClick += () =>
        {
            Analytics.LogEvent("Menu", "Click", "Rate", 0);
        };

        ActionController.MenuShareClick += () =>
        {
            Analytics.LogEvent("Menu", "Click", "Share", 0);
        };

        ActionController.MenuNoAdsClick += () =>
        {
            Analytics.LogEvent("Menu", "Click", "NoAds", 0);
        };

        // Rate Us Click
        ActionController.RateUsDialogRateClick += () =>
        {
            Analytics.LogEvent("RateUsDialog", "Click", "Rate", 0);
        };
        ActionController.RateUsDialogLaterClick += () =>
        {
            Analytics.LogEvent("RateUsDialog", "Click", "Later", 0);
        };

        // IAP
        ActionController.AfterPurchasing += (item, price) => 
        {
            // A purchase is recorded both as a transaction with its price and as an event whose
            // label is the price as text.
            Analytics.LogTransaction(item, "Bonuses Store", price, 0, 0);
            Analytics.LogEvent("Bonuses Store", item, price.ToString(), 0);
        };
    }

    private void OnDestroy()
    {
        Analytics.StopSession();
    }
}
