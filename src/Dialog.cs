/*
 * Keeps a static registry of every dialog so any code can open or close one by name, and tracks
 * which are currently open. Awake hides and registers each instance; opening adds it to the active
 * list before the show hook runs, closing removes it before the hide hook, and subclasses override
 * those hooks to animate. OnDestroy drops the instance from both lists.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;


public class Dialog : MonoBehaviour
{
    [SerializeField] protected string m_DialogName;

    private static List<Dialog> dialogs = new List<Dialog>();
    private static List<Dialog> activeDialogs = new List<Dialog>();

    public bool IsOpened { get; private set; }


    protected virtual void Awake()
    {
        gameObject.SetActive(false);

        dialogs.Add(this);
    }

    public virtual void OpenDialog()
    {
        IsOpened = true;

        activeDialogs.Add(this);

        openDialogAnimation();
    }
    protected virtual void openDialogAnimation()
    {
        gameObject.SetActive(true);
    }

    public virtual void CloseDialog()
    {
        activeDialogs.Remove(this);

        IsOpened = false;

        closeDialogAnimation();
    }
    protected virtual void closeDialogAnimation()
    {
        gameObject.SetActive(false);
    }

    public static void OpenDialog(string name)
    {
        for (int i = 0; i < dialogs.Count; i++)
        {
            // Only the first registered dialog with this name is affected; no match does nothing.
            if (dialogs[i].m_DialogName == name)
            {
                dialogs[i].OpenDialog();

                return;
            }
        }
    }
    public static void CloseDialog(string name)
    {
        for (int i = 0; i < dialogs.Count; i++)
        {
            if (dialogs[i].m_DialogName == name)
            {
                dialogs[i].CloseDialog();

                return;
            }
        }
    }
    public static void CloseAllDialogs()
    {
        // Relies on each CloseDialog removing its dialog from activeDialogs, otherwise this loop
        // never ends.
        while (activeDialogs.Count > 0)
        {
            activeDialogs[0].CloseDialog();
        }

        activeDialogs.Clear();
    }

    private void OnDestroy()
    {
        activeDialogs.Remove(this);
        dialogs.Remove(this);
    }
}
