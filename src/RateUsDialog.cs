/*
 * Popup asking the player to rate the app, showing a randomly chosen localized message each time
 * it is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class RateUsDialog : PopUpDialog
{
    [SerializeField] private Text m_Info;

    private void OnEnable()
    {
        m_Info.text = LocalizationManager.GetTranslation("rateUsInfo").Split(';').GetRandomOrDefault();
    }

    public void Rate()
    {
        // Rating clears the stored flag, then logs the click, resumes play and opens the store
        // page built from the app identifier.
        PlayerData.NeedRateUs = false;
        ActionController.RateUsDialogRateClick();
        CloseDialog();
        GameController.Instance.Continue();
        Application.OpenURL("market://details?id=" + Application.identifier);
    }

    public void Later()
    {
        ActionController.RateUsDialogLaterClick();
        CloseDialog();
        GameController.Instance.Continue();
    }
}
