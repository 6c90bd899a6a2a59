/*
 * Drives one adjustable gun-setting row. Each Redraw shows the value read from getter and rebuilds
 * the handlers of the down and up buttons. Down lowers the value until it is below 2. Up raises it
 * until it goes above 9, and if paidUp says so it first charges PlayerData.Stars a Balance price.
 * A paid upgrade ends with the caller's redraw callback, while free changes redraw this row
 * itself.
 */
using System;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class GunSettingsItem : MonoBehaviour
{
    [SerializeField]
    private Text m_Value, m_Price;

    [SerializeField]
    private Button m_UP, m_Down;

    [SerializeField]
    private Image m_UPImage, m_DownImage;

    [SerializeField]
    private Sprite m_ImageUP, m_ImageDown, m_ImageMin, m_ImageMax;

    /// <summary>
    /// Holds the "not enough stars" message built during Redraw; the up-button handler reads it
    /// when clicked.
    /// </summary>
    private string popUpText;

    public void Redraw(Func<int> getter, Action<int> setter, Func<bool> paidUp, string name, Action redraw)
    {
        m_Value.text = getter().ToString();
        // Redraw runs again after every change, so old listeners are cleared first; otherwise
        // handlers would pile up and fire several times per click.
        m_Down.onClick.RemoveAllListeners();
        // The click sound is added before the action listener, so it plays even when the action
        // only shows a limit popup.
        m_Down.onClick.AddListener(() =>
       {
           CustomButton.Action_ButtonClick.Invoke(string.Empty);
       });

        // Values 0 and 1 count as the minimum, so the lowest value reachable by this button is 1.
        if (getter() < 2)
        {
            m_Down.onClick.AddListener(() =>
           {
               PopUpText.Instance.Show(LocalizationManager.GetTranslation("minValue"), 100);
           });
            m_DownImage.sprite = m_ImageMin;
        }
        else
        {
            m_Down.onClick.AddListener(() =>
            {
                setter(getter() - 1);
                // Redraws with the same delegates, so the row re-reads the new value and rebuilds
                // its buttons.
                Redraw(getter, setter, paidUp, name, redraw);
            });
            m_DownImage.sprite = m_ImageDown;
        }

        // Example: 9 still allows an upgrade to 10, and 10 shows the max state.
        var isMaxValue = getter() > 9;

        m_UP.onClick.RemoveAllListeners();

        m_UP.onClick.AddListener(() =>
        {
            CustomButton.Action_ButtonClick.Invoke(string.Empty);
        });

        if (isMaxValue)
        {
            m_UP.onClick.AddListener(() =>
            {
                PopUpText.Instance.Show(LocalizationManager.GetTranslation("maxValue"), 100);
            });
            m_UPImage.sprite = m_ImageMax;

            m_Price.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            m_UPImage.sprite = m_ImageUP;

            if (paidUp())
            {
                // The price is looked up by the current value minus one. Example: value 3 asks for
                // the price at index 2.
                var price = Balance.GetPrice(name, getter() - 1);
                m_Price.transform.parent.gameObject.SetActive(true);
                m_Price.text = price.ToString();

                if (price > PlayerData.Stars)
                {
                    popUpText = string.Format(LocalizationManager.GetTranslation("needStars"), price);
                    m_UP.onClick.AddListener(() =>
                    {
                        PopUpText.Instance.Show(popUpText, 100);
                    });
                }
                else
                {
                    m_UP.onClick.AddListener(() =>
                    {
                        setter(getter() + 1);
                        // Deducts the price captured at Redraw time, not a fresh lookup.
                        PlayerData.Stars -= price;
                        ActionController.StarsChanged();
                        ActionController.GunUpgrade(name, getter());
                        // Paid upgrades hand refreshing to the caller, which may need to redraw
                        // other rows whose affordability changed.
                        redraw();
                    });
                }
            }
            else
            {
                m_Price.transform.parent.gameObject.SetActive(false);
                m_UP.onClick.AddListener(() =>
                {
                    setter(getter() + 1);
                    Redraw(getter, setter, paidUp, name, redraw);
                });
            }
        }
    }
}
