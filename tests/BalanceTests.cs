/*
 * Checks that Balance.InitData reads the shipped balance and enemy texts, since the GameTest
 * constructor leaves the data folder empty. It also checks that a saved balance.json wins over the
 * shipped texts unless it fails to parse, that the queries give the shipped values, and that
 * TryUpdateBalance only takes a newer version.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class BalanceTests : GameTest
{
    [Fact]
    public void InitDataReadsTheShippedBalanceAndEnemyTexts()
    {
        Assert.Equal(90, Balance.StartAngularSpeed);
        Assert.Equal(3.0f, Balance.StartShotingSpeed);
        Assert.True(Balance.NeedPiercing);
        Assert.Equal(10, Balance.Levels.Length);
        Assert.Equal(new[] { 1, 1 }, Balance.GetEnemyType(3).Division);
        Assert.Equal("Splitter", Balance.GetEnemyType(3).TextInfo.Name);
        Assert.Contains("Closer", Balance.EnemiesPhrases);
        Assert.Equal("com.example.game.noads", Balance.NoAdsId);
    }

    [Fact]
    public void InitDataPrefersTheSavedBalanceAndFallsBackWhenItIsBroken()
    {
        var shipped = Resources.Load<TextAsset>("balance").text;
        // If the searched text were missing from the shipped file, Replace would leave it
        // unchanged and the next assert would fail, so the exact spacing in the JSON matters.
        File.WriteAllText(Balance.PathToBalance, shipped.Replace("\"StartAngularSpeed\": \"90\"", "\"StartAngularSpeed\": \"75\""));
        Balance.InitData();
        Assert.Equal(75, Balance.StartAngularSpeed);

        // Unparsable JSON in the saved file makes InitData fall back to the shipped value of 90.
        File.WriteAllText(Balance.PathToBalance, "{ not json");
        Balance.InitData();
        Assert.Equal(90, Balance.StartAngularSpeed);
    }

    [Fact]
    public void QueriesFollowTheRules()
    {
        Assert.Equal(5, Balance.GetPrice("GunAngularSpeed", 0));
        Assert.Equal(160, Balance.GetPrice("GunAngularSpeed", 50));
        Assert.Equal(0, Balance.GetHPCategoryIndex(1.0f));
        Assert.Equal(1, Balance.GetHPCategoryIndex(1.5f));
        Assert.Equal(2, Balance.GetHPCategoryIndex(9f));
        Assert.Equal(2, Balance.GetSpeedCategoryIndex(1.1f));
        Assert.Equal(0, Balance.GetEnemyHPIncreasePercent(3));
        Assert.Equal(20, Balance.GetEnemyHPIncreasePercent(4));
        Assert.Equal(1f, Balance.GetEnemyStarsMultiplier(5));
        Assert.Equal(1.5f, Balance.GetEnemyStarsMultiplier(6));
        Assert.Null(Balance.GetLevel(99));
        Assert.Equal(1.0, Balance.GetCurrVersion());
    }

    [Fact]
    public void TryUpdateBalanceKeepsANewerSavedVersion()
    {
        var shipped = Resources.Load<TextAsset>("balance").text;
        // Version 3.0 is newer than the shipped 1.0, so it replaces the balance.
        Balance.TryUpdateBalance(shipped.Replace("\"Version\": \"1.0\"", "\"Version\": \"3.0\""));
        Assert.Equal(3.0, Balance.GetCurrVersion());

        // 2.0 is older than the current 3.0 and the next text does not parse, so neither replaces
        // it.
        Balance.TryUpdateBalance(shipped.Replace("\"Version\": \"1.0\"", "\"Version\": \"2.0\""));
        Balance.TryUpdateBalance("not json");
        Assert.Equal(3.0, Balance.GetCurrVersion());
    }
}
