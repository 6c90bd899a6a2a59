/*
 * Opens the dialog by activating it, placing the inner dialog SHIFT units below center, then
 * fading the canvas group in and sliding the dialog up. Join makes both run together over 0.5 s.
 * Closing fades out for 0.5 s and only then deactivates the object.
 */
using DG.Tweening;
using UnityEngine;

public class PopUpDialog : Dialog
{
    private const float SHIFT = 80;

    [SerializeField]
    private Transform m_Dialog;

    [SerializeField]
    private CanvasGroup m_CanvasGroup;

    protected override void openDialogAnimation()
    {
        gameObject.SetActive(true);
        transform.localPosition = Vector3.zero;
        m_Dialog.localPosition = new Vector3(0, -SHIFT, 0);
        m_CanvasGroup.alpha = 0;
        Sequence sequence = DOTween.Sequence();
        sequence.Append(DOTween.To(() => m_CanvasGroup.alpha,
            x => m_CanvasGroup.alpha = x, 1, 0.5f));
        sequence.Join(DOTween.To(() => m_Dialog.localPosition,
            x => m_Dialog.localPosition = x, Vector3.zero, 0.5f));
    }

    protected override void closeDialogAnimation()
    {
        Sequence sequence = DOTween.Sequence();
        sequence.Append(DOTween.To(() => m_CanvasGroup.alpha,
                                   x => m_CanvasGroup.alpha = x, 0, 0.5f)).OnComplete(() =>
        {
            gameObject.SetActive(false);
        });

    }
}
