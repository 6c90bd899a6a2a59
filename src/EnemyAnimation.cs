/*
 * Animates an enemy's sprite: a coroutine cycles the idle frames every 0.02 s, a hit tints the
 * sprite red and holds the current frame, and death swaps in a splash sprite, pops the scale and
 * fades the sprite out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class EnemyAnimation : MonoBehaviour
{
    [SerializeField]
    private List<Sprite> m_IdleSprites = null;
    [SerializeField]
    private Sprite m_SplashSprite = null;
    [SerializeField]
    private SpriteRenderer m_SpriteRenderer = null;

    /// <summary>
    /// Shared between StartWoundAnimation and the idle coroutine; the idle frames stay frozen while
    /// it is true.
    /// </summary>
    private bool wound = false;

    public void StartIdleAnimation()
    {
        // Started by name so that StartDiedAnimation can stop it with
        // StopCoroutine("idleAnimation").
        StartCoroutine("idleAnimation");
    }

    public IEnumerator idleAnimation()
    {
        int index = 0;
        m_SpriteRenderer.color = Color.white;
        while (true)
        {
            while (wound)
                yield return null;

            m_SpriteRenderer.sprite = m_IdleSprites[index];
            // The index wraps around; with 4 sprites it runs 0, 1, 2, 3, 0.
            if (index == m_IdleSprites.Count - 1)
                index = 0;
            else
                index++;
            yield return new WaitForSeconds(0.02f);
        }
    }

    public void StartWoundAnimation()
    {
         // Tints to dark red over 0.2 s and back to white over 0.2 s. The flag clears only when
         // the sequence completes, so the idle frames resume after about 0.4 s.
         wound = true;
         m_SpriteRenderer.color = Color.white;

        Sequence sequence = DOTween.Sequence();
        sequence.Append(DOTween.To(()=> m_SpriteRenderer.color, x=> m_SpriteRenderer.color = x, new Color(0.5f, 0, 0, 1), 0.2f));
        sequence.Append(DOTween.To(() => m_SpriteRenderer.color, x => m_SpriteRenderer.color = x, Color.white, 0.2f));
        sequence.OnComplete(()=> {
            wound = false;
        });
    }

    public void StartDiedAnimation()
    {
        StopCoroutine("idleAnimation");
        m_SpriteRenderer.sprite = m_SplashSprite;
        m_SpriteRenderer.color = Color.white;
        // From() animates the scale from zero up to the current scale over 0.1 s. The sprite then
        // fades to transparent over 3 s.
        DOTween.To(() => transform.localScale, x => transform.localScale = x, Vector3.zero, 0.1f).From();
        DOTween.ToAlpha(() => m_SpriteRenderer.color, x => m_SpriteRenderer.color = x, 0, 3.0f);
    }
}
