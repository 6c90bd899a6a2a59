/*
 * Confirmation popup where Back closes it and ends the run as a loss, and Close resumes play.
 */
using UnityEngine;

public class BackToMenuDialog : PopUpDialog
{
    public void Back()
    {
        CloseDialog();
        GameController.Instance.Lose();
    }

    public void Close()
    {
        GameController.Instance.Continue();
        CloseDialog();
    }
}
