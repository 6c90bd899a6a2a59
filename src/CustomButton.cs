/*
 * Broadcasts each click of the required Button through one shared static event, passing the name
 * set on this component.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class CustomButton : MonoBehaviour
{
    public static System.Action<string>
        Action_ButtonClick = delegate (string name) { };

    [SerializeField]
    private string m_ButtonName = "NoName";

    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(() => { Action_ButtonClick(m_ButtonName); });
    }
}
