using UnityEngine;

/// <summary>
/// The level 1 tutorial, on the tutorial object that PlayScreen shows. It opens the tap dialog, and the hand
/// then shows a tap that turns the gun the other way; at the player's first tap, the hold dialog, and the hand
/// shows a tap and hold that stops the gun's turning; at the player's first hold the tutorial hides.
/// </summary>
public class Tutorial : MonoBehaviour
{
    [SerializeField]
    private Hand m_Hand;

    [SerializeField]
    private Gun m_Gun;

    private bool tapped;

    private void Start()
    {
        InputController.Action_Input += onInput;
        ActionController.OpenTutorialDialog("TutorialTap", () =>
        {
            m_Hand.StartTap(m_Gun.ChangeDirection, m_Gun.transform.position);
        });
    }

    private void onInput(InputInfo inputInfo)
    {
        if (tapped || (inputInfo.Type != InputType.Click && inputInfo.Type != InputType.DoubleClick))
            return;
        tapped = true;
        m_Hand.StopAll();
        ActionController.OpenTutorialDialog("TutorialHold", () =>
        {
            m_Hand.StartTapAndHold(() => m_Gun.PauseRotation(true), () => m_Gun.PauseRotation(false), m_Gun.transform.position);
        });
    }

    private void Update()
    {
        if (tapped && InputController.Instance.Holding)
        {
            m_Hand.StopAll();
            // The hand may have been stopped between its hold and its release.
            m_Gun.PauseRotation(false);
            gameObject.SetActive(false);
        }
    }
}
