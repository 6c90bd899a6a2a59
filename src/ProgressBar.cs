using UnityEngine;
using UnityEngine.UI;

public class ProgressBar : MonoBehaviour
{
    [SerializeField]
    private Image m_Bar;

    /// <summary>
    /// progress is 0 to 1.
    /// </summary>
    public void ChangeProgress(float progress)
    {
        m_Bar.fillAmount = Mathf.Clamp(progress, 0, 1);
    }
}
