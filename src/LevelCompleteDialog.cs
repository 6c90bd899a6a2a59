/*
 * Popup that shows the stars earned for a finished level and moves the player on, sometimes
 * showing an interstitial ad first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelCompleteDialog : PopUpDialog
{
    [SerializeField] private Text m_Stars;

    protected override void Awake()
    {
        base.Awake();
        // Awake registers the open handler, so the dialog reacts to the event only after the
        // component has woken.
        ActionController.OpenLevelCompleteDialog += (stars) =>
        {
            m_Stars.text = "+" + stars;
            OpenDialog();
        };
    }

    public void NextLevel()
    {
        // The ad appears only strictly above the threshold. With a threshold of 3, level 3 shows
        // no ad and level 4 does.
        if (PlayerData.LevelNumber > Balance.InterstitialADSLevel)
        {
            ADSManager.Instance.ShowInterstitialADS();
        }
        SceneController.LoadScene("StartScene");
    }
}
