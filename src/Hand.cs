/*
 * Plays looping tutorial gestures with a hand sprite and a ring sprite. Each gesture moves the
 * hand from its rest position to a pressing point while fading it in, pulses the ring while the
 * hand shrinks and the callbacks fire, then moves the hand back, fades it out and waits 1.5 s
 * before repeating.
 */
using DG.Tweening;
using UnityEngine;

public class Hand : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer m_Hand = null;
    [SerializeField]
    private SpriteRenderer m_Ring = null;

    private Vector3 startPosition;

    private Sequence tapSequence;
    private Sequence tapAndHoldSequence;

    private void Awake()
    {
        // This rest position is where every loop returns, so it is captured before any tween moves
        // the object.
        startPosition = transform.position;
    }

    public void StartTap(TweenCallback tapAction , Vector3 pressingPoint)
    {
        // Resetting alpha and scale keeps leftovers from an earlier gesture out of this one.
        m_Hand.SetAlpha(0);
        m_Ring.SetAlpha(0);
        m_Hand.transform.localScale = Vector3.one;
        m_Ring.transform.localScale = Vector3.one;
        Sequence ringSequence = DOTween.Sequence();
        ringSequence.Append(DOTween.To(() => m_Ring.color.a, x => m_Ring.SetAlpha(x), 1.0f, 0.1f));
        ringSequence.Append(DOTween.To(() => m_Ring.transform.localScale, t => m_Ring.transform.localScale = t, new Vector3(2.0f, 2.0f, 2.0f), 0.40f));
        ringSequence.Join(DOTween.To(() => m_Ring.color.a, x => m_Ring.SetAlpha(x), 0.0f, 0.4f));

        Sequence scaleSequence = DOTween.Sequence();
        scaleSequence.Append(DOTween.To(() => m_Hand.transform.localScale, x => m_Hand.transform.localScale = x, new Vector3(0.7f, 0.7f, 0.7f), 0.2f));
        scaleSequence.AppendInterval(0.1f);
        // tapAction fires 0.3 s into the press. One loop takes 0.6 s to move in, 0.5 s to press,
        // 0.3 s to return and then waits 1.5 s, for 2.9 s in total.
        scaleSequence.AppendCallback(tapAction);
        scaleSequence.Append(DOTween.To(() => m_Hand.transform.localScale, x => m_Hand.transform.localScale = x, Vector3.one, 0.2f));

        tapSequence = DOTween.Sequence();
        tapSequence.Append(DOTween.To(() => transform.position, x => transform.position = x, pressingPoint, 0.6f));
        tapSequence.Join(DOTween.To(() => m_Hand.color.a, x => m_Hand.SetAlpha(x), 1.0f, 0.6f));
        tapSequence.Append(ringSequence);
        tapSequence.Join(scaleSequence);
        tapSequence.Append(DOTween.To(() => transform.position, x => transform.position = x, startPosition, 0.3f));
        tapSequence.Join(DOTween.To(() => m_Hand.color.a, x => m_Hand.SetAlpha(x), 0.0f, 0.3f));
        tapSequence.AppendInterval(1.5f);

        // A loop count of -1 repeats the gesture until StopAll kills it.
        tapSequence.SetLoops(-1, LoopType.Restart);
    }

    public void StartTapAndHold(TweenCallback startHoldingAction, TweenCallback endHoldingAction, Vector3 pressingPoint)
    {
        m_Hand.SetAlpha(0);
        m_Ring.SetAlpha(0);
        m_Hand.transform.localScale = Vector3.one;
        m_Ring.transform.localScale = Vector3.one;
        // Unlike StartTap, this method also snaps the hand back to its rest position before
        // starting.
        transform.position = startPosition;

        Sequence ringSequence = DOTween.Sequence();
        ringSequence.Append(DOTween.To(() => m_Ring.color.a, x => m_Ring.SetAlpha(x), 1.0f, 0.1f));
        ringSequence.Append(DOTween.To(() => m_Ring.transform.localScale, t => m_Ring.transform.localScale = t, new Vector3(2.0f, 2.0f, 2.0f), 0.40f));
        ringSequence.Join(DOTween.To(() => m_Ring.color.a, x => m_Ring.SetAlpha(x), 0.0f, 0.4f));
        // Three ring pulses of 0.5 s each cover the 1.5 s hold press: 0.2 s down, 1.1 s held, 0.2
        // s up. startHoldingAction fires at 0.2 s and endHoldingAction at 1.3 s.
        ringSequence.SetLoops(3);

        Sequence scaleSequence = DOTween.Sequence();
        scaleSequence.Append(DOTween.To(() => m_Hand.transform.localScale, x => m_Hand.transform.localScale = x, new Vector3(0.7f, 0.7f, 0.7f), 0.2f));
        scaleSequence.AppendCallback(startHoldingAction);
        scaleSequence.AppendInterval(1.1f);
        scaleSequence.AppendCallback(endHoldingAction);
        scaleSequence.Append(DOTween.To(() => m_Hand.transform.localScale, x => m_Hand.transform.localScale = x, Vector3.one, 0.2f));

        tapAndHoldSequence = DOTween.Sequence();
        tapAndHoldSequence.Append(DOTween.To(() => transform.position, x => transform.position = x, pressingPoint, 0.6f));
        tapAndHoldSequence.Join(DOTween.To(() => m_Hand.color.a, x => m_Hand.SetAlpha(x), 1.0f, 0.6f));
        tapAndHoldSequence.Append(ringSequence);
        tapAndHoldSequence.Join(scaleSequence);
        tapAndHoldSequence.Append(DOTween.To(() => transform.position, x => transform.position = x, startPosition, 0.3f));
        tapAndHoldSequence.Join(DOTween.To(() => m_Hand.color.a, x => m_Hand.SetAlpha(x), 0.0f, 0.3f));
        tapAndHoldSequence.AppendInterval(1.5f);

        tapAndHoldSequence.SetLoops(-1, LoopType.Restart);
    }

    public void StopAll()
    {
        tapSequence.Kill();
        tapAndHoldSequence.Kill();
    }
}
