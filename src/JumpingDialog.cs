/*
 * Opens the dialog with a short bounce. It activates and centers the object, fades the canvas
 * group from 0 to 1 over 0.04 s, then scales the dialog up to 1.02 and back to 1, about 0.14 s in
 * all.
 */
using DG.Tweening;
using UnityEngine;

public class JumpingDialog : Dialog
{
    [SerializeField]
    private Transform m_Dialog;

    [SerializeField]
    private CanvasGroup m_CanvasGroup;

    protected override void openDialogAnimation()
    {
        gameObject.SetActive(true);
        transform.localPosition = Vector3.zero;
        m_CanvasGroup.alpha = 0;
        Sequence showSequence = DOTween.Sequence();
        showSequence.Append(DOTween.To(() => m_CanvasGroup.alpha,
                x => m_CanvasGroup.alpha = x, 1, 0.04f));
        showSequence.Append(DOTween.To(() => m_Dialog.localScale,
            x => m_Dialog.localScale = x, new Vector3(1.02f, 1.02f, 1),
            0.04f));
        showSequence.Append(DOTween.To(() => m_Dialog.localScale,
            x => m_Dialog.localScale = x, Vector3.one, 0.06f));
    }
}
