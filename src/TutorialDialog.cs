/*
 * Tutorial popup that can run a callback when it is dismissed. Every TutorialDialog hears the same
 * open event and reacts only when the name matches its own dialog name. It then stores the
 * callback and opens itself. Close runs the stored callback once and resets it to a no-op.
 */
using UnityEngine;
using DG.Tweening;

public class TutorialDialog : Dialog
{
    [SerializeField] private Transform m_Dialog;
    [SerializeField] private CanvasGroup m_CanvasGroup;

    /// <summary>
    /// Starting as an empty delegate means Close can call the action without a null check, even if
    /// the dialog was never opened by the event.
    /// </summary>
    private System.Action action = () => { };

    protected override void Awake()
    {
        base.Awake();
        ActionController.OpenTutorialDialog += (name, action) =>
        {
            if (name == m_DialogName)
            {
                this.action = action;
                OpenDialog();
            }
        };
    }

    public void Close()
    {
        CloseDialog();
        action();
        // The reset means a second Close does not run the previous callback again.
        action = () => { };
    }

    protected override void openDialogAnimation()
    {
        gameObject.SetActive(true);
        transform.localPosition = Vector3.zero;
        // Same motion as the game-over panel: it rises from y = 340 to y = 500 while fading in
        // over 0.5 s.
        m_Dialog.localPosition = new Vector3(0, 340, 0);
        m_CanvasGroup.alpha = 0f;
        Sequence sequence = DOTween.Sequence();
        sequence.Append(DOTween.To(() => m_CanvasGroup.alpha, x => m_CanvasGroup.alpha = x, 1f, 0.5f))
            .Join(DOTween.To(() => m_Dialog.localPosition, x => m_Dialog.localPosition = x, new Vector3(0, 500f, 0f), 0.5f));
    }

    protected override void closeDialogAnimation()
    {
        Sequence sequence = DOTween.Sequence();
        sequence.Append(DOTween.To(() => m_CanvasGroup.alpha, x => m_CanvasGroup.alpha = x, 0f, 0.5f)).OnComplete(() =>
        {
            gameObject.SetActive(false);
        });
    }
}
