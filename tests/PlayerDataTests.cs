/*
 * Checks that progress written through PlayerData reads back the same after the data path is set
 * again, which reloads PlayerPrefs.
 */
using UnityEngine;
using Xunit;

public class PlayerDataTests : GameTest
{
    [Fact]
    public void ProgressSurvivesAFreshLoadOfPlayerPrefs()
    {
        Assert.Equal(1, PlayerData.LevelNumber);
        Assert.True(PlayerData.NeedTutorial);
        PlayerData.LevelNumber = 7;
        PlayerData.Stars = 42;
        PlayerData.Damage = 3;
        // Damage drops back to 2 while OpenDamage keeps the 3 reached before.
        PlayerData.Damage = 2;
        PlayerData.NeedTutorial = false;
        PlayerData.AddToOpenEnemies(1);
        PlayerData.AddToOpenEnemies(3);

        Application.persistentDataPath = DataPath;

        Assert.Equal(7, PlayerData.LevelNumber);
        Assert.Equal(42, PlayerData.Stars);
        Assert.Equal(2, PlayerData.Damage);
        Assert.Equal(3, PlayerData.OpenDamage);
        Assert.False(PlayerData.NeedTutorial);
        Assert.Equal(new[] { 1, 3 }, PlayerData.OpenEnemies);
    }
}
