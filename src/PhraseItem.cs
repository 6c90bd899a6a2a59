/*
 * Shows a phrase as pop-up text inside a parent rect. Each non-empty Show first moves the item up
 * by yOffset and pushes it back inside the parent's world-space bounds. It then fades the text in,
 * holds it for a time that grows with its length, and fades it out. It writes the m_Text field
 * inherited from PopUpTextItem.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PhraseItem : PopUpTextItem
{
    [SerializeField]
    private RectTransform m_ParentRectTransform, m_RectTransform;

    [SerializeField]
    private float yOffset;

    public override void Show(string text)
    {
        // Empty text returns before any shift, so the item does not move.
        if (text.Length <= 0)
            return;

        shift();
        showTextAnimation(text);
    }

    private void shift()
    {
        // yOffset is multiplied by lossyScale.y, so it is given in local units and applied in
        // world space.
        m_RectTransform.SetY(m_RectTransform.position.y + yOffset * m_RectTransform.lossyScale.y);

        // World-space corners are built as the pivot position plus the local rect corners scaled
        // by lossyScale. The parent's corners below use the same method.
        var rectMax = m_RectTransform.position + new Vector3(m_RectTransform.rect.max.x * m_RectTransform.lossyScale.x, m_RectTransform.rect.max.y * m_RectTransform.lossyScale.y);
        var rectMin = m_RectTransform.position + new Vector3(m_RectTransform.rect.min.x * m_RectTransform.lossyScale.x, m_RectTransform.rect.min.y * m_RectTransform.lossyScale.y);

        var parRectMax = m_ParentRectTransform.position + new Vector3(m_ParentRectTransform.rect.max.x * m_ParentRectTransform.lossyScale.x, m_ParentRectTransform.rect.max.y * m_ParentRectTransform.lossyScale.y);
        var parRectMin = m_ParentRectTransform.position + new Vector3(m_ParentRectTransform.rect.min.x * m_ParentRectTransform.lossyScale.x, m_ParentRectTransform.rect.min.y * m_ParentRectTransform.lossyScale.y);
        var difference = Vector3.zero;

        // Left overflow is checked before right, so an item wider than its parent ends up aligned
        // to the left edge. Example: rectMin.x -520 against parRectMin.x -500 gives difference.x
        // 20, a shift to the right.
        if (rectMin.x < parRectMin.x)
        {
            difference.x = parRectMin.x - rectMin.x;
        }
        else if (rectMax.x > parRectMax.x)
        {
            difference.x = parRectMax.x - rectMax.x;
        }

        // Bottom overflow likewise wins over top overflow.
        if (rectMin.y < parRectMin.y)
        {
            difference.y = parRectMin.y - rectMin.y;
        }
        else if (rectMax.y > parRectMax.y)
        {
            difference.y = parRectMax.y - rectMax.y;
        }

        m_RectTransform.position += difference;
    }

    private void showTextAnimation(string text)
    {
        m_Text.text = text;

        m_Text.color = new Color(m_Text.color.r, m_Text.color.g, m_Text.color.b, 0);

        // Hold time is 0.06s per character. Example: 10 characters hold for 0.6s, so the whole
        // animation lasts 1 + 0.6 + 1 = 2.6s.
        var delay = 0.06f * text.Length;

        var sequence = DOTween.Sequence();

        sequence
        .Append
        (
            m_Text.DOFade(1, 1f)
        )
        .AppendInterval(delay)
        .Append
        (
            m_Text.DOFade(0, 1f)
        );
    }
}
