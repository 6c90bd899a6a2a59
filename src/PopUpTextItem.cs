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

        Sequence PopupTextShow = DOTween.Sequence();
        PopupTextShow.Append(DOTween.To(() => m_CanvasGroup.alpha,
                x => m_CanvasGroup.alpha = x, 1, .25f));
        PopupTextShow.AppendInterval(1f);
        PopupTextShow.Append(DOTween.To(() => m_CanvasGroup.alpha,
               x => m_CanvasGroup.alpha = x, 0, .25f));
        PopupTextShow.Insert(0, DOTween.To(() => transform.localPosition,
            x => transform.localPosition = x,
            new Vector3(0, 100, 0),
            1.5f).SetRelative());
        PopupTextShow.OnComplete(() => Destroy(gameObject));
    }
}
