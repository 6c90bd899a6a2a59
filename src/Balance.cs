/*
 * Holds the game's tuning values, read from a JSON balance document and cached in static
 * properties. InitData parses the copy saved under the persistent data path; if anything in that
 * attempt throws, it parses the copy bundled in Resources instead. Enemy texts and phrase lists
 * come from the localization tables, not from the JSON. TryUpdateBalance saves a downloaded
 * document only when its Version is not lower than the current one, and the new values take effect
 * at the next InitData. The Get helpers read the cached properties, so InitData must have run
 * first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using LitJson;
using UnityEngine;
using I2.Loc;

[Serializable]
public class Level
{
    public int Number;
    public int EnemyCount;
    public float EnemyTimeStep;
    public int[] EnemiesTypes;
}

[Serializable]
public class EnemyType
{
    public int Id;
    public int ViewId;
    public float HP;
    public float Size;
    public float Speed;
    /// <summary>
    /// Ids of the enemy types spawned when this enemy divides. A null or empty array means it
    /// spawns no children.
    /// </summary>
    public int[] Division;
    public bool Discard;
    /// <summary>
    /// Base reward per kill or division. It is scaled by GetEnemyStarsMultiplier and truncated to
    /// an int.
    /// </summary>
    public int Stars;
    /// <summary>
    /// initData replaces this with the JSON parsed from the localization entry named "enemy" plus
    /// Id, whatever the balance document held.
    /// </summary>
    public EnemyTypeTextInfo TextInfo;
}

[Serializable]
public class EnemyTypeTextInfo
{
    public string Name;
    public string Text;
    public string[] Phrases;
    public string[] DeathPhrases;
}


public static class Balance
{
    /// <summary>
    /// Set only after a parse succeeds. GameController checks it so it does not load a second time.
    /// </summary>
    public static bool Init;
    private static JsonData jsonData;


    public static int StartAngularSpeed { get; private set; }
    public static int AngularSpeedStep { get; private set; }

    public static float StartShotingSpeed { get; private set; }
    public static float ShotingSpeedStep { get; private set; }

    public static float StartDamage { get; private set; }
    public static float DamageStep { get; private set; }

    public static int LevelStepForEnemyHP { get; private set; }
    public static int PercentForEnemyHP { get; private set; }

    public static float StarsBonusStep { get; private set; }

    public static int TutorialEnemyTypeId { get; private set; }

    public static string NoAdsId { get; private set; }
    public static int InterstitialADSLevel { get; private set; }

    public static int RateUsLevel { get; private set; }
    public static int RateUsStep { get; private set; }


    public static bool NeedPiercing { get; private set; }

    public static bool NeedPhrases { get; private set; }
    public static float GunPhrasesTimeStep { get; private set; }
    public static float EnemiesPhrasesTimeStep { get; private set; }

    public static float[] EnemiesHPCategories { get; private set; }
    public static float[] EnemiesSpeedCategories { get; private set; }

    public static Level[] Levels { get; private set; }
    public static EnemyType[] EnemiesTypes { get; private set; }
    public static Dictionary<string, int[]> PriceDictionary { get; private set; }

    public static string[] GunPhrases { get; private set; }
    public static string[] EnemiesPhrases { get; private set; }
    public static string[] EnemiesDeathPhrases { get; private set; }

    public static string PathToBalance { get { return Application.persistentDataPath + "/balance.json"; } }

    public static void InitData()
    {
        // Fixes the thread culture so the float.Parse calls in initData read a dot as the decimal
        // separator on any device locale.
        Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
        try
        {
            initData(GetJsonString());
        }
        catch
        {
            // Any failure on the saved file, such as a missing key or a bad number, falls back to
            // the bundled copy. Properties set before the failure are overwritten by this second
            // pass. An error here propagates and leaves Init false.
            initData(GetJsonString(true));
        }
        Init = true;
    }

    private static void initData(string jsonString)
    {
        jsonData = JsonMapper.ToObject(jsonString);
        // Scalars are stored as JSON strings and parsed here, so each key must be present and hold
        // a string in that form.
        StartAngularSpeed = int.Parse((string)jsonData["StartAngularSpeed"]);
        AngularSpeedStep = int.Parse((string)jsonData["AngularSpeedStep"]);
        StartShotingSpeed = float.Parse((string)jsonData["StartShotingSpeed"]);
        ShotingSpeedStep = float.Parse((string)jsonData["ShotingSpeedStep"]);
        StartDamage = float.Parse((string)jsonData["StartDamage"]);
        DamageStep = float.Parse((string)jsonData["DamageStep"]);
        LevelStepForEnemyHP = int.Parse((string)jsonData["LevelStepForEnemyHP"]);
        PercentForEnemyHP = int.Parse((string)jsonData["PercentForEnemyHP"]);
        StarsBonusStep = float.Parse((string)jsonData["StarsBonusStep"]);
        TutorialEnemyTypeId = int.Parse((string)jsonData["TutorialEnemyTypeId"]);

        // Subtrees are turned back into text and mapped onto typed arrays or dictionaries.
        Levels = JsonMapper.ToObject<Level[]>(jsonData["Levels"].ToJson());
        PriceDictionary = JsonMapper.ToObject<Dictionary<string, int[]>>(jsonData["PriceDictionary"].ToJson());
        InterstitialADSLevel = int.Parse((string)jsonData["InterstitialADSLevel"]);
        RateUsLevel = int.Parse((string)jsonData["RateUsLevel"]);
        RateUsStep = int.Parse((string)jsonData["RateUsStep"]);

        NeedPiercing = bool.Parse((string)jsonData["NeedPiercing"]);

        NeedPhrases = bool.Parse((string)jsonData["NeedPhrases"]);
        GunPhrasesTimeStep = float.Parse((string)jsonData["GunPhrasesTimeStep"]);
        EnemiesPhrasesTimeStep = float.Parse((string)jsonData["EnemiesPhrasesTimeStep"]);

        EnemiesHPCategories = JsonMapper.ToObject<float[]>(jsonData["EnemiesHPCategories"].ToJson());
        EnemiesSpeedCategories = JsonMapper.ToObject<float[]>(jsonData["EnemiesSpeedCategories"].ToJson());

        EnemiesTypes = JsonMapper.ToObject<EnemyType[]>(jsonData["EnemiesTypes"].ToJson());
        foreach (var enemyType in EnemiesTypes)
        {
            enemyType.TextInfo = JsonMapper.ToObject<EnemyTypeTextInfo>(LocalizationManager.GetTranslation("enemy" + enemyType.Id));
        }
        // Each phrase list is one translation split on ';'.
        EnemiesPhrases = LocalizationManager.GetTranslation("enemiesPhrases").Split(';');
        EnemiesDeathPhrases = LocalizationManager.GetTranslation("enemiesDeathPhrases").Split(';');
        GunPhrases = LocalizationManager.GetTranslation("gunPhrases").Split(';');

        NoAdsId = (string)jsonData["NoAdsId"];
    }

    private static string GetJsonString(bool fromResources = false)
    {
        string s;
        // fromResources forces the bundled asset even when a saved file exists.
        if (File.Exists(PathToBalance) && !fromResources)
            s = File.ReadAllText(PathToBalance, System.Text.Encoding.UTF8);
        else
            s = Resources.Load<TextAsset>("balance").text;
        return s;
    }

    public static EnemyType GetEnemyType(int id)
    {
        // Returns null when no type has this id; GetLevel behaves the same way for level numbers.
        return EnemiesTypes.FirstOrDefault(t => t.Id == id);
    }

    public static Level GetLevel(int number)
    {
        return Levels.FirstOrDefault(t => t.Number == number);
    }

    public static int GetEnemyHPIncreasePercent(int levelNumber)
    {
        // Integer division gives a stepped increase. With a percent of 10 and a step of 5, levels
        // 1–5 give 0, levels 6–10 give 10, and level 12 gives 10 * (11 / 5) = 20.
        return PercentForEnemyHP * ((levelNumber - 1) / LevelStepForEnemyHP);
    }

    public static float GetEnemyStarsMultiplier(int levelNumber)
    {
        // The exponent is an integer that rises every five levels. With a step of 1.5, levels 1–5
        // give 1, levels 6–10 give 1.5, and level 11 gives 2.25.
        return Mathf.Pow(StarsBonusStep, (levelNumber - 1) / 5);
    }

    public static int GetPrice(string type, int index)
    {
        var priceArray = PriceDictionary[type];
        // Indexes past the end reuse the last price. An unknown type throws KeyNotFoundException.
        return priceArray[Mathf.Min(priceArray.Length - 1, index)];
    }

    public static int GetHPCategoryIndex(float hp)
    {
        int result = 0;
        // Returns one past the highest-index threshold that hp reaches. With thresholds [10, 50,
        // 100], hp 60 gives 2 and hp 5 gives 0.
        for (int i = 0; i < EnemiesHPCategories.Length; i++)
        {
            if (EnemiesHPCategories[i] <= hp)
                result = i + 1;
        }
        return result;
    }

    public static int GetSpeedCategoryIndex(float speed)
    {
        int result = 0;
        for (int i = 0; i < EnemiesSpeedCategories.Length; i++)
        {
            if (EnemiesSpeedCategories[i] <= speed)
                result = i + 1;
        }
        return result;
    }

    public static double GetCurrVersion()
    {
        try
        {
            // Uses the same fallback as InitData, so an unreadable saved file yields the bundled
            // version.
            return GetVersionFromJson(GetJsonString());
        }
        catch
        {
            return GetVersionFromJson(GetJsonString(true));
        }
    }

    public static double GetVersionFromJson(string json)
    {
        return double.Parse((string)JsonMapper.ToObject(json)["Version"], new CultureInfo("en-US"));
    }

    public static void TryUpdateBalance(string json)
    {
        try
        {
            // An equal version is also written. Any parse or write error is swallowed silently.
            if (GetVersionFromJson(json) >= GetCurrVersion())
                File.WriteAllText(PathToBalance, json);
        }
        catch
        {
        }
    }
}
