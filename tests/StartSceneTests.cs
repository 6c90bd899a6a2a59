/*
 * Drives the start menu through the GameTest harness: each test sets PlayerData, calls StartGame,
 * then presses named buttons with Run or moves time on with Host.RunFor. It checks the scene name,
 * UI texts, which objects are active, the saved player values and lines written to Log. The tests
 * cover the five-level group display and its animation, upgrades paid with stars and their limits,
 * the balance-driven bullet speed item, the menu buttons, the back-to-quit dialog and purchases.
 * PlayerData changes must come before StartGame or LoadScene so the rebuilt scene reads them.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class StartSceneTests : GameTest
{
    /// <summary>
    /// Reads the labels Level1Number to Level5Number in slot order, so a whole group can be
    /// compared as one array.
    /// </summary>
    private static string[] levelNumbers()
    {
        return Enumerable.Range(1, 5).Select(i => TextOf("Level" + i + "Number")).ToArray();
    }

    [Fact]
    public void TheStartScreenShowsStarsAndTheGroupOfFiveWithDoneAndCurrentMarks()
    {
        // Level 7 falls in the group 6 to 10: slot 1 (level 6) shows done, slot 2 (level 7) shows
        // current, and slot 3 shows neither mark.
        PlayerData.LevelNumber = 7;
        PlayerData.Stars = 12;
        StartGame();
        Assert.Equal("StartScene", Scene);
        Assert.Equal("12", TextOf("StarsCount"));
        Assert.Equal(new[] { "6", "7", "8", "9", "10" }, levelNumbers());
        Assert.True(IsActive("Level1ImageDone") && !IsActive("Level1ImageCurrent"));
        Assert.True(IsActive("Level2ImageCurrent") && !IsActive("Level2ImageDone"));
        Assert.False(IsActive("Level3ImageDone") || IsActive("Level3ImageCurrent"));
        Assert.Contains("[Ads] banner shown", Log.ToString());
    }

    [Fact]
    public void TheStartScreenAnimatesTheAdvanceIntoANewGroupAndTheFallBack()
    {
        // Going from level 5 to 6 crosses into a new group: 0.1 s after the reload the old group 1
        // to 5 is still shown, and 3 s later the group 6 to 10 is shown with slot 1 current.
        PlayerData.LevelNumber = 5;
        StartGame();
        PlayerData.LevelNumber = 6;
        SceneController.LoadScene("StartScene");
        Host.RunFor(0.1f);
        Assert.Equal(new[] { "1", "2", "3", "4", "5" }, levelNumbers());
        Host.RunFor(3);
        Assert.Equal(new[] { "6", "7", "8", "9", "10" }, levelNumbers());
        Assert.True(IsActive("Level1ImageCurrent") && !IsActive("Level5ImageDone"));

        // Going from 6 to 7 stays in the same group, so only the marks move: slot 1 starts as
        // current and ends as done, and slot 2 becomes current.
        PlayerData.LevelNumber = 7;
        SceneController.LoadScene("StartScene");
        Host.RunFor(0.1f);
        Assert.True(IsActive("Level1ImageCurrent") && !IsActive("Level2ImageCurrent"));
        Host.RunFor(3);
        Assert.True(IsActive("Level1ImageDone") && IsActive("Level2ImageCurrent"));

        // Going from 7 back to 6 runs the mark change in reverse, and no slot is left marked done.
        PlayerData.LevelNumber = 6;
        SceneController.LoadScene("StartScene");
        Host.RunFor(0.1f);
        Assert.True(IsActive("Level2ImageCurrent") && IsActive("Level1ImageDone"));
        Host.RunFor(3);
        Assert.True(IsActive("Level1ImageCurrent") && !IsActive("Level2ImageCurrent"));
        Assert.False(IsActive("Level1ImageDone") || IsActive("Level2ImageDone"));
    }

    [Fact]
    public void UpgradesCostStarsOnlyForNewStepsAndStopAtOneAndTen()
    {
        // With 12 stars the first damage step leaves 4, so it costs 8. The next step needs 15
        // stars, so damage stays at 2 and a popup names the price.
        PlayerData.LevelNumber = 2;
        PlayerData.Stars = 12;
        StartGame();
        Run("press DamageUp");
        Assert.Equal(2, PlayerData.Damage);
        Assert.Equal(4, PlayerData.Stars);
        Assert.Equal("2", TextOf("DamageValue"));
        Assert.Contains("[Analytics] event GunUpgrade / Damage / 2", Log.ToString());

        Run("press DamageUp");
        Assert.Equal(2, PlayerData.Damage);
        Assert.Contains("You need 15 stars", Texts("PopUpText"));

        // Down and then up again returns to a step already paid for, so the star count stays at 4.
        Run("press DamageDown", "press DamageUp");
        Assert.Equal(2, PlayerData.Damage);
        Assert.Equal(4, PlayerData.Stars);

        // The first down goes from 2 to 1; the second one hits the lower bound of 1 and shows the
        // lowest-value popup.
        Run("press DamageDown", "press DamageDown");
        Assert.Equal(1, PlayerData.Damage);
        Assert.Contains("This is the lowest value", Texts("PopUpText"));

        // Angular speed set to 10 and a restart test the upper bound: the value stays at 10 and
        // the price panel is hidden.
        PlayerData.GunAngularSpeed = 10;
        StartGame();
        Run("press AngularSpeedUp");
        Assert.Equal(10, PlayerData.GunAngularSpeed);
        Assert.Contains("This is the highest value", Texts("PopUpText"));
        Assert.False(IsActive("AngularSpeedPricePanel"));
    }

    [Fact]
    public void TheBulletSpeedItemShowsOnlyWithPiercing()
    {
        PlayerData.LevelNumber = 2;
        StartGame();
        Assert.True(IsActive("BulletSpeed"));
        // Swaps the balance value of NeedPiercing from true to false; after the restart the bullet
        // speed item is no longer active.
        SaveBalance("\"NeedPiercing\": \"true\"", "\"NeedPiercing\": \"false\"");
        StartGame();
        Assert.False(IsActive("BulletSpeed"));
    }

    [Fact]
    public void MenuButtonsShareSwitchSoundBuyUnpaidAndPlay()
    {
        PlayerData.LevelNumber = 2;
        StartGame();
        string clicked = null;
        // Records the name sent with each button click, to check that Share goes through
        // CustomButton.
        CustomButton.Action_ButtonClick += name => clicked = name;
        Run("press Share");
        Assert.Equal("Share", clicked);
        Assert.Contains("putExtra(android.intent.extra.TEXT, I am playing " + Application.productName + ". Find it in the store: " + Application.identifier + ")", Log.ToString());
        Assert.Contains("[Android] startActivity", Log.ToString());

        Run("press Sound");
        Assert.False(PlayerData.IsMusicOn);
        Assert.Equal("soundOff", Host.Objects.First(t => t.name == "Sound").GetComponent<Image>().sprite.name);

        Run("press Rate", "press Terms");
        Assert.Contains("[OpenURL] market://details?id=" + Application.identifier, Log.ToString());
        Assert.Contains("[OpenURL] http://gamestudio.example/?page_id=991", Log.ToString());

        // While unpaid, the NoAds purchase in this harness logs a failure and IsPaid stays false.
        Run("press NoAds");
        Assert.Contains("OnPurchaseFailed", Log.ToString());
        Assert.False(PlayerData.IsPaid);

        Run("press Play", "wait 0.1");
        Assert.Equal("PlayScene", Scene);
        Assert.Contains("[Ads] banner hidden", Log.ToString());
    }

    [Fact]
    public void BackOnTheStartScreenOpensEndGameWhichQuits()
    {
        PlayerData.LevelNumber = 2;
        StartGame();
        // After back and a 1 s wait, the dialog panel must sit at its local origin.
        Run("back", "wait 1");
        Assert.True(IsOpen("EndGame"));
        Assert.Equal(Vector3.zero, Host.Objects.First(t => t.name == "Panel" && t.transform.parent.name == "EndGameDialog").transform.localPosition);
        Run("press EndGame");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void ACompletedPurchaseSetsPaidAndAStoreRestoreRunsOnAppleOnly()
    {
        PlayerData.LevelNumber = 2;
        StartGame();
        string bought = null;
        ActionController.AfterPurchasing += (item, price) => bought = item;
        // Passes a non-consumable NoAds product straight to ProcessPurchase, which must return
        // Complete, set IsPaid and raise AfterPurchasing with the product id.
        var product = new Product(new ProductDefinition(Balance.NoAdsId, ProductType.NonConsumable));
        Assert.Equal(PurchaseProcessingResult.Complete, IAPManager.Instance.ProcessPurchase(new PurchaseEventArgs(product)));
        Assert.True(PlayerData.IsPaid);
        Assert.Equal(Balance.NoAdsId, bought);

        Run("press NoAds");
        Assert.Contains("Ads are already off", Texts("PopUpText"));

        // On the default platform Restore logs that it is not supported; once Application.platform
        // is set to IPhonePlayer, the restore goes ahead.
        Run("press Restore");
        Assert.Contains("Not supported on this platform", Log.ToString());
        Application.platform = RuntimePlatform.IPhonePlayer;
        Run("press Restore");
        Assert.Contains("RestorePurchases continuing: True", Log.ToString());
    }
}
