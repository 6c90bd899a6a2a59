/// <summary>
/// Static accessors over the DataStore singleton. Each property reads or writes the store on every
/// access, with no caching, and uses its own name as the key. Most getters check ContainsKey first,
/// so an empty store yields defaults: true for the flags, 1 for the level and gun stats, and 0 for
/// the counters and LUT. IsPaid alone skips that check. Each gun stat setter also raises a matching
/// Open* key, a read-only highest value that no setter here lowers. Unlocked enemy types build up
/// in an int array.
/// </summary>
public class PlayerData {
    public static bool NeedRateUs {
        // A missing key reads as true until a value is stored.
        get { return SingletonGameObject<DataStore>.Instance.ContainsKey(nameof(NeedRateUs)) ? SingletonGameObject<DataStore>.Instance.GetBool(nameof(NeedRateUs)) : true; }
        set { SingletonGameObject<DataStore>.Instance.SetBool(nameof(NeedRateUs), value); }
    }

    public static bool NeedTutorial {
        get { return SingletonGameObject<DataStore>.Instance.ContainsKey(nameof(NeedTutorial)) ? SingletonGameObject<DataStore>.Instance.GetBool(nameof(NeedTutorial)) : true; }
        set { SingletonGameObject<DataStore>.Instance.SetBool(nameof(NeedTutorial), value); }
    }

    public static bool IsPaid {
        // ContainsKey is not checked here, so an absent key yields whatever GetBool returns for
        // it.
        get { return SingletonGameObject<DataStore>.Instance.GetBool(nameof(IsPaid)); }
        set { SingletonGameObject<DataStore>.Instance.SetBool(nameof(IsPaid), value); }
    }

    public static bool IsMusicOn {
        get { return SingletonGameObject<DataStore>.Instance.ContainsKey(nameof(IsMusicOn)) ? SingletonGameObject<DataStore>.Instance.GetBool(nameof(IsMusicOn)) : true; }
        set { SingletonGameObject<DataStore>.Instance.SetBool(nameof(IsMusicOn), value); }
    }

    public static bool IsVibrationOn {
        get { return SingletonGameObject<DataStore>.Instance.ContainsKey(nameof(IsVibrationOn)) ? SingletonGameObject<DataStore>.Instance.GetBool(nameof(IsVibrationOn)) : true; }
        set { SingletonGameObject<DataStore>.Instance.SetBool(nameof(IsVibrationOn), value); }
    }

    public static int LevelNumber {
        // Defaults to 1, not 0, when nothing is stored.
        get { return SingletonGameObject<DataStore>.Instance.ContainsKey(nameof(LevelNumber)) ? SingletonGameObject<DataStore>.Instance.GetInt(nameof(LevelNumber)) : 1; }
        set { SingletonGameObject<DataStore>.Instance.SetInt(nameof(LevelNumber), value); }
    }

    public static int Stars {
        get { return SingletonGameObject<DataStore>.Instance.ContainsKey(nameof(Stars)) ? SingletonGameObject<DataStore>.Instance.GetInt(nameof(Stars)) : 0; }
        set { SingletonGameObject<DataStore>.Instance.SetInt(nameof(Stars), value); }
    }

    public static int GunAngularSpeed {
        get { return SingletonGameObject<DataStore>.Instance.ContainsKey(nameof(GunAngularSpeed)) ? SingletonGameObject<DataStore>.Instance.GetInt(nameof(GunAngularSpeed)) : 1; }
        // Stores the value, then records it as the new maximum if it exceeds OpenGunAngularSpeed.
        // With a maximum of 3, setting 5 raises the maximum to 5, while setting 2 leaves it at 3.
        set {
            SingletonGameObject<DataStore>.Instance.SetInt(nameof(GunAngularSpeed), value);
            if (value > OpenGunAngularSpeed) {
                // This literal key must match the nameof(OpenGunAngularSpeed) key read by the
                // getter below. The same pairing holds for the other Open* stats.
                SingletonGameObject<DataStore>.Instance.SetInt("OpenGunAngularSpeed", value);
            }
        }
    }

    /// <summary>
    /// Read-only, and written only by the GunAngularSpeed setter. It starts at 1 when the key is
    /// absent.
    /// </summary>
    public static int OpenGunAngularSpeed {
        get { return SingletonGameObject<DataStore>.Instance.ContainsKey(nameof(OpenGunAngularSpeed)) ? SingletonGameObject<DataStore>.Instance.GetInt(nameof(OpenGunAngularSpeed)) : 1; }
    }

    public static int ShotingSpeed {
        get { return SingletonGameObject<DataStore>.Instance.ContainsKey(nameof(ShotingSpeed)) ? SingletonGameObject<DataStore>.Instance.GetInt(nameof(ShotingSpeed)) : 1; }
        set {
            SingletonGameObject<DataStore>.Instance.SetInt(nameof(ShotingSpeed), value);
            // Same highest-value rule as GunAngularSpeed.
            if (value > OpenShotingSpeed) {
                SingletonGameObject<DataStore>.Instance.SetInt("OpenShotingSpeed", value);
            }
        }
    }

    public static int OpenShotingSpeed {
        get { return SingletonGameObject<DataStore>.Instance.ContainsKey(nameof(OpenShotingSpeed)) ? SingletonGameObject<DataStore>.Instance.GetInt(nameof(OpenShotingSpeed)) : 1; }
    }

    public static int BulletSpeed {
        get { return SingletonGameObject<DataStore>.Instance.ContainsKey(nameof(BulletSpeed)) ? SingletonGameObject<DataStore>.Instance.GetInt(nameof(BulletSpeed)) : 1; }
        set {
            SingletonGameObject<DataStore>.Instance.SetInt(nameof(BulletSpeed), value);
            if (value > OpenBulletSpeed) {
                SingletonGameObject<DataStore>.Instance.SetInt("OpenBulletSpeed", value);
            }
        }
    }

    public static int OpenBulletSpeed {
        get { return SingletonGameObject<DataStore>.Instance.ContainsKey(nameof(OpenBulletSpeed)) ? SingletonGameObject<DataStore>.Instance.GetInt(nameof(OpenBulletSpeed)) : 1; }
    }

    public static int Damage {
        get { return SingletonGameObject<DataStore>.Instance.ContainsKey(nameof(Damage)) ? SingletonGameObject<DataStore>.Instance.GetInt(nameof(Damage)) : 1; }
        set {
            SingletonGameObject<DataStore>.Instance.SetInt(nameof(Damage), value);
            if (value > OpenDamage) {
                SingletonGameObject<DataStore>.Instance.SetInt("OpenDamage", value);
            }
        }
    }

    public static int OpenDamage {
        get { return SingletonGameObject<DataStore>.Instance.ContainsKey(nameof(OpenDamage)) ? SingletonGameObject<DataStore>.Instance.GetInt(nameof(OpenDamage)) : 1; }
    }

    public static int BulletsInShot {
        get { return SingletonGameObject<DataStore>.Instance.ContainsKey(nameof(BulletsInShot)) ? SingletonGameObject<DataStore>.Instance.GetInt(nameof(BulletsInShot)) : 1; }
        set {
            SingletonGameObject<DataStore>.Instance.SetInt(nameof(BulletsInShot), value);
            if (value > OpenBulletsInShot) {
                SingletonGameObject<DataStore>.Instance.SetInt("OpenBulletsInShot", value);
            }
        }
    }

    public static int OpenBulletsInShot {
        get { return SingletonGameObject<DataStore>.Instance.ContainsKey(nameof(OpenBulletsInShot)) ? SingletonGameObject<DataStore>.Instance.GetInt(nameof(OpenBulletsInShot)) : 1; }
    }

    public static int[] OpenEnemies {
        // Returns a new empty array when nothing is stored, so callers never receive null from
        // here.
        get { return SingletonGameObject<DataStore>.Instance.ContainsKey(nameof(OpenEnemies)) ? SingletonGameObject<DataStore>.Instance.GetIntArray(nameof(OpenEnemies)) : new int[] {}; }
    }

    public static void AddToOpenEnemies(int enemyTypeNumber) {
        // Adds the type number to the int array stored under the OpenEnemies key.
        SingletonGameObject<DataStore>.Instance.AddToIntArray(nameof(OpenEnemies), enemyTypeNumber);
    }

    public static int DeadEnemies {
        // A missing key reads as 0, and the setter replaces the stored count.
        get { return SingletonGameObject<DataStore>.Instance.ContainsKey(nameof(DeadEnemies)) ? SingletonGameObject<DataStore>.Instance.GetInt(nameof(DeadEnemies)) : 0; }
        set { SingletonGameObject<DataStore>.Instance.SetInt(nameof(DeadEnemies), value); }
    }

    public static int LUTIndex {
        // 0 is the value that the debug LUT row shows as none. Values from 1 up select
        // m_LUTs[value - 1] there.
        get { return SingletonGameObject<DataStore>.Instance.ContainsKey(nameof(LUTIndex)) ? SingletonGameObject<DataStore>.Instance.GetInt(nameof(LUTIndex)) : 0; }
        set { SingletonGameObject<DataStore>.Instance.SetInt(nameof(LUTIndex), value); }
    }
}
