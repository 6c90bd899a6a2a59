/// <summary>
/// Second-chance popup shown after a loss. Yes logs the choice and, after 0.3 s, plays a rewarded
/// video if one is loaded; earning the reward resumes the level, and closing the video ends the
/// game. No logs the choice and swaps this dialog for the game-over dialog. The two ad handlers
/// unsubscribe both callbacks, so only the first of them to fire has any effect.
/// </summary>
public class ProceedDialog : PopUpDialog
{
    public void ShowRewardedVideo()
    {
        ActionController.SecondChanceButtonClick("Yes", PlayerData.LevelNumber);
        // The short delay lets the button press finish before the ad is requested.
        this.Invoke(showRewardedVideo, 0.3f);
    }

    public void EndGame()
    {
        ActionController.SecondChanceButtonClick("No", PlayerData.LevelNumber);
        CloseDialog();
        Dialog.OpenDialog("GameOver");
    }

    private void showRewardedVideo()
    {
        if (CustomRewardedVideo.IsLoaded)
        {
            // Handlers are attached only when a video is ready and are removed again in whichever
            // handler runs first.
            ADSManager.Action_VideoIsRewarded += continueGame;
            ADSManager.Action_VideoIsClosed += endGame;
            ADSManager.Instance.ShowRewardedVideo();
        }
        else
        {
            // With no video loaded, a notice is shown and the dialog stays open, so the player can
            // still choose No.
            PopUpText.Instance.Show(I2.Loc.LocalizationManager.GetTranslation("noRewardedVideo"), 100);
        }
    }

    private void continueGame()
    {
        ADSManager.Action_VideoIsRewarded -= continueGame;
        ADSManager.Action_VideoIsClosed -= endGame;
        CloseDialog();
        GameController.Instance.Proceed();
    }

    private void endGame()
    {
        ADSManager.Action_VideoIsRewarded -= continueGame;
        ADSManager.Action_VideoIsClosed -= endGame;
        EndGame();
    }
}
