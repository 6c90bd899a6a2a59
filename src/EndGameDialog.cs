/*
 * Popup whose confirm button closes it and then quits the application.
 */
using UnityEngine;

public class EndGameDialog : PopUpDialog
{
    public void EndGame()
    {
        CloseDialog();
        Application.Quit();
    }
}
