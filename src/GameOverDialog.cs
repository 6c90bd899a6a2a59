/*
 * Shown when a run ends. On each activation it chooses a hint: upgrade the gun if any next upgrade
 * is affordable, otherwise collect more stars. The dialog then dismisses itself after two seconds.
 * Lose closes it and, after a short delay, reports the loss to the game controller. Opening slides
 * the panel up while fading it in, and closing fades it out before deactivating it.
 */
using System.Linq;

using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using I2.Loc;

public class GameOverDialog : Dialog
{
    [SerializeField] private Transform m_Dialog;
    [SerializeField] private CanvasGroup m_CanvasGroup;
    [SerializeField] private Text m_Info;
    [SerializeField] private Image m_Image;
    [SerializeField] private Sprite m_Star;
    [SerializeField] private Sprite m_Up;

    public void OnEnable()
    {
        // Prices are looked up at the current level minus one for each of the five gun stats,
        // using the same balance keys as the upgrades.
        var costs = new System.Collections.Generic.List<int>() {
            Balance.GetPrice("GunAngularSpeed", PlayerData.GunAngularSpeed - 1),
            Balance.GetPrice("ShotingSpeed", PlayerData.ShotingSpeed - 1),
            Balance.GetPrice("BulletSpeed", PlayerData.BulletSpeed - 1),
            Balance.GetPrice("Damage", PlayerData.Damage - 1),
            Balance.GetPrice("BulletsInShot", PlayerData.BulletsInShot - 1) };
        // The hint is chosen by whether at least one of these five prices is within the player's
        // star count. For example, with 40 stars and prices of 50, 30 and so on, the 30 makes the
        // upgrade hint appear.
        if (costs.Any(t => t <= PlayerData.Stars))
        {
            m_Info.text = LocalizationManager.GetTranslation("gameOverHintUpgrade");
            m_Image.sprite = m_Up;
        }
        else
        {
            m_Info.text = LocalizationManager.GetTranslation("gameOverHintCollectStars");
            m_Image.sprite = m_Star;
        }
        // Auto-dismisses two seconds after the dialog becomes active, with no button press needed.
        this.Invoke(() => { Lose(); }, 2f);
    }

    public void Lose()
    {
        CloseDialog();
        // The 0.4 s delay lets the close fade start before the controller handles the loss.
        this.Invoke(() => { GameController.Instance.Lose(); }, 0.4f);
    }

    protected override void openDialogAnimation()
    {
        gameObject.SetActive(true);
        transform.localPosition = Vector3.zero;
        // The panel starts at y = 340 and rises to y = 500 while fading in over 0.5 s.
        m_Dialog.localPosition = new Vector3(0, 340, 0);
        m_CanvasGroup.alpha = 0f;
        Sequence sequence = DOTween.Sequence();
        sequence.Append(DOTween.To(() => m_CanvasGroup.alpha, x => m_CanvasGroup.alpha = x, 1f, 0.5f))
            .Join(DOTween.To(() => m_Dialog.localPosition, x => m_Dialog.localPosition = x, new Vector3(0, 500f, 0f), 0.5f));
    }

    protected override void closeDialogAnimation()
    {
        Sequence sequence = DOTween.Sequence();
        sequence.Append(DOTween.To(() => m_CanvasGroup.alpha, x => m_CanvasGroup.alpha = x, 0f, 0.5f)).OnComplete(() =>
        {
            gameObject.SetActive(false);
        });
    }
}
