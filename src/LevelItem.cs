/*
 * Displays one level marker: a number plus "done", "current" and arrow overlay images, shown and
 * faded with DOTween. Redraw resets the marker to the bare number, either at once or by fading
 * everything out, swapping, then fading the number back in. SetDone and SetCurrent then turn the
 * overlays on or off, either instantly or with a pop sound and a fade.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LevelItem : MonoBehaviour
{
    [SerializeField]
    private Text m_Number;

    [SerializeField]
    private Image m_Image, m_ImageDone, m_ImageCurrent, m_Arrow;

    public void Redraw(int number, bool animated = false)
    {
        // Hides all overlays, so callers must call SetDone or SetCurrent after Redraw to show them
        // again.
        Action redraw = () =>
        {
            m_Arrow.gameObject.SetActive(false);
            m_ImageCurrent.gameObject.SetActive(false);
            m_ImageDone.gameObject.SetActive(false);
            m_Number.text = number.ToString();
        };

        if (animated)
        {
            var sequence = DOTween.Sequence();

            // All four elements fade out together over 0.3s. The swap then runs at 0.3s, and only
            // the number fades back in, finishing at 0.6s. The overlays stay inactive, with alpha
            // left at 0.
            sequence
            .Append(m_ImageCurrent.
                    DOFade(0, 0.3f))
            .Join(m_ImageDone.
                  DOFade(0, 0.3f))
            .Join(m_Arrow.
                  DOFade(0, 0.3f))
            .Join(m_Number.
                  DOFade(0, 0.3f))
            .AppendCallback(() =>
            {
                redraw();
            })
            .Append(m_Number.
                    DOFade(1, 0.3f));
        }
        else
        {
            redraw();
        }
    }

    public void SetDone(bool isDone, bool animated = false)
    {
        if (animated)
        {
            ActionController.SoundPop();
            // Both objects are activated up front so the fade is visible in either direction.
            m_Arrow.gameObject.SetActive(true);
            m_ImageDone.gameObject.SetActive(true);
            if (isDone)
            {
                // Starts transparent so the fade-in begins from nothing. The done image takes
                // 0.2s, then the arrow takes 0.8s, about 1.0s in total.
                m_ImageDone.color = new Color(1, 1, 1, 0);
                m_Arrow.color = new Color(1, 1, 1, 0);
                var sequence = DOTween.Sequence();
                sequence
                .Append(m_ImageDone.
                        DOFade(1, 0.2f))
                .Append(m_Arrow.
                        DOFade(1, 0.8f));
            }
            else
            {
                // Forces opaque white before fading, so any earlier tint or alpha is replaced.
                m_ImageDone.color = Color.white;
                m_Arrow.color = Color.white;
                var sequence = DOTween.Sequence();
                sequence
                .Append(m_Arrow.
                        DOFade(0, 0.1f))
                .Append(m_ImageDone.
                        DOFade(0, 0.2f))
                .OnComplete(() =>
                {
                    // Deactivated only after both fades finish, so the fade-out stays visible.
                    m_Arrow.gameObject.SetActive(false);
                    m_ImageDone.gameObject.SetActive(false);
                });
            }
        }
        else
        {
            // Instant mode only toggles visibility and leaves colours as they are.
            m_Arrow.gameObject.SetActive(isDone);
            m_ImageDone.gameObject.SetActive(isDone);
        }
    }

    public void SetCurrent(bool isCurrent, bool animated = false)
    {
        if (animated)
        {
            ActionController.SoundPop();
            m_ImageCurrent.gameObject.SetActive(true);
            if (isCurrent)
            {
                m_ImageDone.color = new Color(1, 1, 1, 0);
                m_Arrow.color = new Color(1, 1, 1, 0);
                // Fades from whatever alpha the current image already has up to 1 over 0.2s.
                m_ImageCurrent.DOFade(1, 0.2f);
            }
            else
            {
                m_ImageDone.color = Color.white;
                m_Arrow.color = Color.white;
                m_ImageCurrent.
                DOFade(0, 0.2f).
                OnComplete(() =>
                {
                    // Deactivated after the fade, so the image remains visible while fading out.
                    m_ImageCurrent.gameObject.SetActive(false);
                });
            }
        }
        else
        {
            m_ImageCurrent.gameObject.SetActive(isCurrent);
        }
    }
}
