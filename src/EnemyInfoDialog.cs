/*
 * Shows an animated info card for an enemy type whenever an enemy-info event fires. The event
 * handler fills the texts from localization and balance data, opens the dialog and starts a
 * looping sprite coroutine. Ok stops that coroutine, closes the card and resumes the game. The
 * open and close animations share one tween sequence field, so a new open can kill a running one.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using I2.Loc;
using System.Collections.Generic;
using System.Collections;

public class EnemyInfoDialog : Dialog
{
    [SerializeField] private Transform m_Dialog;
    [SerializeField] private CanvasGroup m_CanvasGroup;

    [SerializeField] private Text m_Title;
    [SerializeField] private Image m_Image;
    [SerializeField] private Text m_EnemyName;
    [SerializeField] private Text m_Text;
    [SerializeField] private Text m_SpeedAndHP;

    private Sequence sequence;

    protected override void Awake()
    {
        base.Awake();
        // The handler receives an enemy type number. It kills any still-running tween sequence so
        // an earlier open or close animation cannot keep changing alpha or scale while the card is
        // refilled.
        ActionController.OpenEnemyInfoDialog += enemyTypeNumber =>
        {
            if (sequence != null)
            {
                sequence.Kill();
            }
            // The translation holds semicolon-separated variants, and one of them is picked at
            // random for each opening.
            m_Title.text = LocalizationManager.GetTranslation("enemyInfoTitle").Split(';').GetRandomOrDefault();
            var enemyType = Balance.GetEnemyType(enemyTypeNumber);
            m_EnemyName.text = enemyType.TextInfo.Name;
            m_Text.text = enemyType.TextInfo.Text;
            var hpCategories = LocalizationManager.GetTranslation("enemyInfoHP").Split(';');
            var speedCategories = LocalizationManager.GetTranslation("enemyInfoSpeed").Split(';');
            // Each category index is clamped to the last entry, so the label list can be shorter
            // than the index range. For example, index 5 with three HP labels shows label 2.
            m_SpeedAndHP.text = "(" + hpCategories[Mathf.Min(Balance.GetHPCategoryIndex(enemyType.HP), hpCategories.Length - 1)] + ", " + 
                speedCategories[Mathf.Min(Balance.GetSpeedCategoryIndex(enemyType.Speed), speedCategories.Length - 1)] + ")";
            OpenDialog();
            // The coroutine is started by its string name so that Ok can stop it with the same
            // name.
            StartCoroutine("enemyAnimation", SpritesStore.Instance.GetSprites(enemyType.ViewId));
        };
    }

    /// <summary>
    /// Cycles the frames every 0.04 seconds until it is stopped, wrapping after the last frame.
    /// With three sprites the order is 0, 1, 2, 0, and so on. It expects a non-empty list, and
    /// GetSprites returns null when no view id matches.
    /// </summary>
    public IEnumerator enemyAnimation(List<Sprite> sprites)
    {
        var i = 0;
        while (true)
        {
            m_Image.sprite = sprites[i];
            if (i == sprites.Count - 1)
            {
                i = 0;
            }
            else
            {
                i++;
            }
            yield return new WaitForSeconds(0.04f);
        }
    }

    public void Ok()
    {
        StopCoroutine("enemyAnimation");
        CloseDialog();
        GameController.Instance.Continue();
    }

    /// <summary>
    /// Pops the card in. The scale grows from 0.5 to 1.1 over 0.2 s while the card fades in, then
    /// settles to 1 between 0.2 s and 0.3 s, giving a small overshoot.
    /// </summary>
    protected override void openDialogAnimation()
    {
        gameObject.SetActive(true);
        transform.localPosition = Vector3.zero;
        m_Dialog.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        m_CanvasGroup.alpha = 0f;
        sequence = DOTween.Sequence();
        sequence.Append(DOTween.To(() => m_CanvasGroup.alpha, x => m_CanvasGroup.alpha = x, 2f, 0.3f))
            .Join(DOTween.To(() => m_Dialog.localScale, x => m_Dialog.localScale = x, new Vector3(1.1f, 1.1f, 1.1f), 0.2f))
            .Insert(0.2f, DOTween.To(() => m_Dialog.localScale, x => m_Dialog.localScale = x, new Vector3(1f, 1f, 1f), 0.1f));
    }

    /// <summary>
    /// Fades out over 0.5 s and deactivates the object only after the tween completes, so the fade
    /// stays visible.
    /// </summary>
    protected override void closeDialogAnimation()
    {
        sequence = DOTween.Sequence();
        sequence.Append(DOTween.To(() => m_CanvasGroup.alpha, x => m_CanvasGroup.alpha = x, 0f, 0.5f)).OnComplete(() =>
        {
            gameObject.SetActive(false);
        });
    }
}
