/*
 * Drives the main menu scene. On Start it redraws the upgrade panel and then draws the five-item
 * level strip. The strip is shown statically, or animated from the level stored in the static
 * PrevLevel on the last visit, and the current level is then written back there. Levels are
 * grouped in pages of five: (level - 1) / 5 picks the page and (level - 1) % 5 picks the slot.
 * Button handlers notify ActionController, then rate, share, toggle sound, buy or restore
 * purchases, or load the play scene. A banner is shown on Start and hidden when the object is
 * destroyed.
 */
using DG.Tweening;
using I2.Loc;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StartScreen: MonoBehaviour
{
    [SerializeField]
    private GameObject m_UpgradesPanel;
    [SerializeField]
    private Text m_StarsCount;
    [SerializeField]
    private Transform m_Stars;
    [SerializeField]
    private GunSettingsItem m_AngularSpeed;
    [SerializeField]
    private GunSettingsItem m_ShotingSpeed;
    [SerializeField]
    private GunSettingsItem m_BulletSpeed;
    [SerializeField]
    private GunSettingsItem m_Damage;
    [SerializeField]
    private GunSettingsItem m_BulletsInShot;
    /// <summary>
    /// Indexed 0 to 4 throughout, so the list must hold at least five items or the loops throw.
    /// </summary>
    [SerializeField]
    private List<LevelItem> m_LevelItems;
    [SerializeField]
    private Image m_Sound;
    [SerializeField]
    private Sprite m_SoundOn;
    [SerializeField]
    private Sprite m_SoundOff;

    private int angularSpeedPrice = 0;
    private int shotingSpeedPrice = 0;
    private int bulletSpeedPrice = 0;
    private int damagePrice = 0;
    private int bulletsInShotPrice = 0;

    /// <summary>
    /// To save animate levels between scene changes
    /// </summary>
    public static int PrevLevel = -1;

    /// <summary>
    /// Call on scene start, but only 1 time.
    /// </summary>
    void Start ()
    {
        redrawUpgradesPanel();
        // A static draw happens when the level is unchanged, or on the first visit, since
        // PrevLevel starts at -1. For example, level 7 shows levels 6 to 10 with slot (7-1)%5 = 1,
        // so item 0 is done and item 1 is current.
        if (PlayerData.LevelNumber == PrevLevel || PrevLevel == -1)
        {
            redrawLevels(PlayerData.LevelNumber);
            setLevelsState((PlayerData.LevelNumber - 1) % 5);
        }
        else
        {
            starsAnimation();
            redrawLevelsAnimated(PlayerData.LevelNumber, PrevLevel);
        }
        // Stored after the branch so the next visit compares against this level.
        PrevLevel = PlayerData.LevelNumber;
        // Keeps the star counter text in step whenever ActionController raises StarsChanged.
        ActionController.StarsChanged += () => m_StarsCount.text = PlayerData.Stars.ToString();
		m_Sound.sprite = PlayerData.IsMusicOn ? m_SoundOn : m_SoundOff;
		var iapManager = IAPManager.Instance;
		CustomBanner.Instance.ShowBanner();
    }

    /// <summary>
    /// Google requirement
    /// </summary>
    private void Update()
    {
        // On Android the back button arrives as KeyCode.Escape and opens the dialog named EndGame.
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
			Dialog.OpenDialog("EndGame");
        }
    }

    #region UI functions

    public void Rate()
    {
        ActionController.MenuRateClick();
        // The market: scheme targets the store page for this application's identifier.
        Application.OpenURL("market://details?id=" + Application.identifier);
    }

    public void Share()
    {
        ActionController.MenuShareClick();
        string str = LocalizationManager.GetTranslation("shareMessage_android");
        // Replaces the first %1$s with the product name and the first %2$s with the app
        // identifier. Each marker is four characters long, hence Remove(index, 4), and a missing
        // marker is left untouched.
        int index = str.IndexOf("%1$s");
        if (index != -1)
        {
            str = str.Remove(index, 4).Insert(index, Application.productName);
        }
        index = str.IndexOf("%2$s");
        if (index != -1)
        {
            str = str.Remove(index, 4).Insert(index, Application.identifier);
        }
        ShareAndroid.Share(LocalizationManager.GetTranslation("shareTitle"), str);
    }

    public void TermsOfServices()
    {
        Application.OpenURL("http://gamestudio.example/?page_id=991");
    }

    public void PrivacyPolicy()
    {
        Application.OpenURL("http://gamestudio.example/?page_id=583");
    }

    public void BuyNoAds()
    {
        ActionController.MenuNoAdsClick();
        // A player who has already paid gets a popup instead of a second purchase attempt.
        if (PlayerData.IsPaid)
        {
            PopUpText.Instance.Show(LocalizationManager.GetTranslation("alreadySet"), 100, 0);
            return;
        }
        IAPManager.Instance.BuyNoAds();
    }

    public void RestorePurchases()
    {
		IAPManager.Instance.RestorePurchases();
    }

    public void ChangeSound()
    {
        // ActionController receives the toggled state before PlayerData stores it and the icon
        // changes.
        bool isMusicOn = !PlayerData.IsMusicOn;
        ActionController.ChangeSoundsState(isMusicOn);
        PlayerData.IsMusicOn = isMusicOn;
		m_Sound.sprite = isMusicOn ? m_SoundOn : m_SoundOff;
	}

    public void Play()
    {
        this.Invoke(() => SceneController.LoadScene("PlayScene"));
    }

    public void Stars()
    {
        // Scale is reset first so repeated taps restart from 1 instead of compounding. The pulse
        // dips to 0.9 and returns over 0.2 s in total.
        m_Stars.localScale = Vector3.one;
        var seq = DOTween.Sequence();
        seq.Append(DOTween.To(() => m_Stars.localScale, x => m_Stars.localScale = x, new Vector3(0.9f, 0.9f, 1f), 0.1f));
        seq.Append(DOTween.To(() => m_Stars.localScale, x => m_Stars.localScale = x, new Vector3(1f, 1f, 1), 0.1f));
        PopUpText.Instance.Show(LocalizationManager.GetTranslation("useStars"), 100, 0);
    }

    #endregion

    #region levels

    private void starsAnimation()
    {
        // A bounce of six tweens lasting 1.5 s: the stars grow to 1.3, then settle through 0.8,
        // 1.2, 0.9 and 1.1 back to 1.
        m_Stars.localScale = Vector3.one;
        var seq = DOTween.Sequence();
        seq.Append(DOTween.To(() => m_Stars.localScale, x => m_Stars.localScale = x, new Vector3(1.3f, 1.3f, 1f), 0.5f));
        seq.Append(DOTween.To(() => m_Stars.localScale, x => m_Stars.localScale = x, new Vector3(0.8f, 0.8f, 1f), 0.2f));
        seq.Append(DOTween.To(() => m_Stars.localScale, x => m_Stars.localScale = x, new Vector3(1.2f, 1.2f, 1f), 0.2f));
        seq.Append(DOTween.To(() => m_Stars.localScale, x => m_Stars.localScale = x, new Vector3(0.9f, 0.9f, 1f), 0.2f));
        seq.Append(DOTween.To(() => m_Stars.localScale, x => m_Stars.localScale = x, new Vector3(1.1f, 1.1f, 1f), 0.2f));
        seq.Append(DOTween.To(() => m_Stars.localScale, x => m_Stars.localScale = x, new Vector3(1f, 1f, 1f), 0.2f));
    }

    private void redrawLevels(int levelNumber, bool animated = false)
    {
        // Integer division snaps to the page start. Level 7 gives start 5, so the items show
        // levels 6 to 10, while level 5 gives start 0 and levels 1 to 5.
        int start = ((levelNumber - 1) / 5) * 5;
        for (int i = 0; i < 5; i++)
        {
            m_LevelItems[i].Redraw(start + i + 1, animated);
        }
    }

    /// <summary>
    /// Items before the index are marked done and the item at the index is current. Passing 4 marks
    /// items 0 to 3 done and item 4 current.
    /// </summary>
    private void setLevelsState(int currentLevelIndex)
    {
        for (int i = 0; i < 5; i++)
        {
            m_LevelItems[i].SetDone(i < currentLevelIndex, false);
            m_LevelItems[i].SetCurrent(i == currentLevelIndex, false);
        }
    }

    private void redrawLevelsAnimated(int currentLevel, int prevLevel)
    {
        if (currentLevel > prevLevel)
        {
            // Returns before any redraw, so the items keep whatever they last showed.
            if (currentLevel < 2) return;

            int currentLevelIndex = ((currentLevel - 1) % 5);
            // A new page was entered, as when going from 5 to 6. The old page is shown with its
            // last item current; at 0.5 s that item is done, at 1.5 s the new page is redrawn
            // animated, and at 2.3 s item 0 becomes current.
            if (currentLevelIndex == 0)
            {
                redrawLevels(currentLevel - 1, false);
                setLevelsState(4);

                this.Invoke(() => m_LevelItems[4].SetDone(true, true), 0.5f);
                this.Invoke(() => redrawLevels(currentLevel, true), 1.5f);
                this.Invoke(() => m_LevelItems[0].SetCurrent(true, true), 2.3f);
            }
            else
            {
                // Same page. For example, going from 6 to 8 gives index 2: item 1 starts current,
                // becomes done at 0.5 s, and item 2 becomes current at 1.5 s.
                redrawLevels(currentLevel, false);
                setLevelsState(currentLevelIndex - 1);
                this.Invoke(() => m_LevelItems[currentLevelIndex - 1].SetDone(true, true), 0.5f);
                this.Invoke(() => m_LevelItems[currentLevelIndex].SetCurrent(true, true), 1.5f);
            }
        }
        else
        {
            // The level went down, so the previous level's page is drawn and unwound. With prev 9
            // (index 3), item 3 loses current at 0.5 s, items 2, 1 and 0 lose done at 0.8, 1.1 and
            // 1.4 s, and item 0 becomes current at 1.7 s.
            int currentLevelIndex = ((prevLevel - 1) % 5);
            redrawLevels(prevLevel, false);
            setLevelsState(currentLevelIndex);
            if (currentLevelIndex != 0)
            {
                this.Invoke(() => m_LevelItems[currentLevelIndex].SetCurrent(false, true), 0.5f);
                for (int i = currentLevelIndex - 1; i > -1; i--)
                {
                    // Copies the loop variable so each delayed lambda captures its own index
                    // rather than the final value of i.
                    int itemIndex = i;
                    this.Invoke(() => m_LevelItems[itemIndex].SetDone(false, true), 0.5f + ((currentLevelIndex - itemIndex) * 0.3f));
                }
                this.Invoke(() => m_LevelItems[0].SetCurrent(true, true), 0.5f + ((currentLevelIndex + 1) * 0.3f));
            }
        }
    }
    #endregion

    #region upgrades

    private void redrawUpgradesPanel()
    {
        // Each row gets a getter, a setter, a check against its Open value, a key name, and
        // redrawUpgradesPanel itself as the callback, so one item can refresh the whole panel
        // including the star count.
        if (Balance.NeedPiercing)
            m_BulletSpeed.Redraw(() => PlayerData.BulletSpeed, (t) => PlayerData.BulletSpeed = t, () => PlayerData.BulletSpeed == PlayerData.OpenBulletSpeed, "BulletSpeed", redrawUpgradesPanel);
        else
            m_BulletSpeed.gameObject.SetActive(false);

        m_StarsCount.text = PlayerData.Stars.ToString();

        m_AngularSpeed.Redraw(() => PlayerData.GunAngularSpeed, (t) => PlayerData.GunAngularSpeed = t, () => PlayerData.GunAngularSpeed == PlayerData.OpenGunAngularSpeed, "GunAngularSpeed", redrawUpgradesPanel);
        m_ShotingSpeed.Redraw(() => PlayerData.ShotingSpeed, (t) => PlayerData.ShotingSpeed = t, () => PlayerData.ShotingSpeed == PlayerData.OpenShotingSpeed, "ShotingSpeed", redrawUpgradesPanel);
        m_Damage.Redraw(() => PlayerData.Damage, (t) => PlayerData.Damage = t, () => PlayerData.Damage == PlayerData.OpenDamage, "Damage", redrawUpgradesPanel);
        m_BulletsInShot.Redraw(() => PlayerData.BulletsInShot, (t) => PlayerData.BulletsInShot = t, () => PlayerData.BulletsInShot == PlayerData.OpenBulletsInShot, "BulletsInShot", redrawUpgradesPanel);
    }
    #endregion

    private void OnDestroy()
    {
        // Pairs with ShowBanner in Start, so leaving the menu removes the banner.
        CustomBanner.Instance.HideBanner();
    }
}
