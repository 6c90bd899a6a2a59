/*
 * Animates one floating label, then destroys it. It fades in for 0.25 s, holds for 1 s and fades
 * out for 0.25 s. A relative move inserted at time 0 raises it 100 units over the same 1.5 s. The
 * two-argument Show sets the font size first.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PopUpTextItem : MonoBehaviour
{
    [SerializeField]
    protected Text m_Text;

    [SerializeField]
    protected CanvasGroup m_CanvasGroup;

    public void Show(string text, int textSize)
    {
        m_Text.fontSize = textSize;
        Show(text);
    }

    public virtual void Show(string text)
    {
        m_Text.text = text;

        Sequence sequence = DOTween.Sequence();
        sequence.Append(DOTween.To(() => m_CanvasGroup.alpha,
                x => m_CanvasGroup.alpha = x, 1, .25f));
        sequence.AppendInterval(1f);
        sequence.Append(DOTween.To(() => m_CanvasGroup.alpha,
               x => m_CanvasGroup.alpha = x, 0, .25f));
        sequence.Insert(0, DOTween.To(() => transform.localPosition,
            x => transform.localPosition = x,
            new Vector3(0, 100, 0),
            1.5f).SetRelative());
        sequence.OnComplete(() => Destroy(gameObject));
    }
}
