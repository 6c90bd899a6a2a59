/*
 * Runs the in-game HUD. Awake hides the pause overlay, countdown, red flash and tutorial, then
 * subscribes to ActionController events. Each level load refreshes the star count, fills the level
 * progress bar linearly from 0 to 1 over the level time, and may show the tutorial. Enemy deaths
 * refresh stars, player death flashes a red overlay, and a nuke runs a 3-2-1 countdown followed by
 * a red flash. Pause switches the game between paused and running through GameController.
 */
using DG.Tweening;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class PlayScreen : MonoBehaviour
{
    [SerializeField]
    private Text m_Stars;

    [SerializeField]
    private ProgressBar m_LevelProgress;

    [SerializeField]
    private GameObject m_PauseBig;

    [SerializeField]
    private Text m_Counter;

    [SerializeField]
    private Image m_RedSubstrate;

    [SerializeField]
    private GameObject m_Tutorial;

    /// <summary>
    /// Holds the current level's progress tween; the pause and continue handlers reach it through
    /// this field.
    /// </summary>
    private Sequence progressSequence;

    void Awake()
    {
        m_PauseBig.SetActive(false);
        m_Counter.gameObject.SetActive(false);

        m_RedSubstrate.gameObject.SetActive(false);

        m_Tutorial.SetActive(false);

        ActionController.LevelLoaded += (level, levelTime) =>
        {
            changeStars();

            // A fresh local per level load, so the bar starts at 0 each time. The tween writes to
            // it and forwards each value to the bar.
            float progress = 0;

            progressSequence = DOTween.Sequence();

            progressSequence
            .Append(DOTween.To(() => progress, x =>
            {
                progress = x;
                m_LevelProgress.ChangeProgress(progress);
            }, 1, levelTime))
            .SetEase(Ease.Linear);

            // The tutorial appears only on level 1 and only while PlayerData.NeedTutorial is set.
            if (level == 1 && PlayerData.NeedTutorial)
            {
                m_Tutorial.SetActive(true);
            }

            // These handlers read progressSequence when they are invoked, so they act on the most
            // recently created sequence.
            ActionController.PauseGame += () => progressSequence.Pause();
            ActionController.ContinueGame += () => progressSequence.Play();
        };

        ActionController.EnemyDied += (type) =>
        {
            changeStars();
        };

        ActionController.Died += () =>
        {
            m_RedSubstrate.gameObject.SetActive(true);
            // Alpha is zeroed so the flash rises from transparent to 0.4 in 0.3s, then falls back
            // to 0 in 0.3s.
            m_RedSubstrate.color = new Color(m_RedSubstrate.color.r, m_RedSubstrate.color.g, m_RedSubstrate.color.b, 0);

            Sequence sequence = DOTween.Sequence();

            sequence
            .Append(m_RedSubstrate
                    .DOFade(0.4f, 0.3f))
            .Append(m_RedSubstrate
                    .DOFade(0f, 0.3f))
            .OnComplete(() =>
            {
                m_RedSubstrate.gameObject.SetActive(false);
            });
        };

        ActionController.RunNuke += nukeCounter;
    }

    private void nukeCounter()
    {
        // Each of the 3 loops shows the counter, then decrements it and waits 1s. The display
        // reads 3, 2, 1, and OnComplete runs after about 3s.
        var counter = 3;

        m_Counter.gameObject.SetActive(true);

        Sequence sequence = DOTween.Sequence();

        sequence
        .AppendCallback(() =>
        {
            m_Counter.text = counter.ToString();
            counter--;
            ActionController.SoundClick2();
        })
        .AppendInterval(1)
        .SetLoops(3)
        .OnComplete(() =>
        {
            m_Counter.gameObject.SetActive(false);
            // The warning is placed 350 units above the PopUpText object's position.
            PopUpText.Instance.Show(LocalizationManager.GetTranslation("nukeIncoming"), 200, new Vector2(PopUpText.Instance.transform.position.x, PopUpText.Instance.transform.position.y + 350), 0);
        });

        m_RedSubstrate.gameObject.SetActive(true);
        m_RedSubstrate.color = new Color(m_RedSubstrate.color.r, m_RedSubstrate.color.g, m_RedSubstrate.color.b, 0);

        // A second, independent sequence on the same red overlay that the death flash uses.
        sequence = DOTween.Sequence();

        // The flash starts at 4s, about 1s after the countdown ends, then fades to 0.4 and back
        // over 1s.
        sequence
        .AppendInterval(4f)
        .Append(m_RedSubstrate
                .DOFade(0.4f, 0.5f))
        .Append(m_RedSubstrate
                .DOFade(0f, 0.5f))
        .OnComplete(() =>
        {
            m_RedSubstrate.gameObject.SetActive(false);
        });
    }

    private void changeStars()
    {
        m_Stars.text = PlayerData.Stars.ToString();
    }

    public void Pause()
    {
        // Toggles state: the big pause overlay is shown exactly while GameController is paused.
        if (GameController.Instance.IsPause)
        {
            m_PauseBig.SetActive(false);
            GameController.Instance.Continue();
        }
        else
        {
            m_PauseBig.SetActive(true);
            GameController.Instance.Pause();
        }
    }
}
