/*
 * Spawns floating text. Show clones the prefab chosen by typeIndex under this object, places it at
 * the given position or at this object's own, and hands the text and font size to its
 * PopUpTextItem. Instance refers to whichever object ran Awake last.
 */
using System.Collections.Generic;
using UnityEngine;

public class PopUpText : MonoBehaviour
{
    public static PopUpText Instance;

    [SerializeField]
    private List<GameObject> m_PopUpTextItems;

    private void Awake()
    {
        Instance = this;
    }

    public void Show(string text, int textSize, Vector2 position, int typeIndex = 0)
    {
        // An index past the end of the list is ignored and nothing is shown.
        if (m_PopUpTextItems.Count <= typeIndex)
        {
            return;
        }

        GameObject popUpTextItemObject = Instantiate(m_PopUpTextItems[typeIndex], transform);
        popUpTextItemObject.SetActive(true);
        popUpTextItemObject.transform.position = new Vector3(position.x, position.y, transform.position.z);
        popUpTextItemObject.GetComponent<PopUpTextItem>().Show(text, textSize);
    }

    public void Show(string text, int textSize, int typeIndex = 0)
    {
        Show(text, textSize, transform.position, typeIndex);
    }
}
