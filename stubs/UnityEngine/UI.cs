// Stand-in for Unity's UI package (UnityEngine.UI, UnityEngine.Events): texts, images, buttons and layout groups.
// Nothing is drawn; the host reads the texts and clicks the buttons.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        [NonSerialized] private List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }

        public void Invoke()
        {
            foreach (var listener in listeners.ToArray())
                listener();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
        public int fontSize = 14;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Button : Behaviour
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class InputField : Behaviour
    {
        public string text = string.Empty;
    }

    /// <summary>
    /// Spacing and the child-control flags are only stored here, so nothing arranges the children,
    /// unlike Unity, whose layout groups position and size them.
    /// </summary>
    public class HorizontalOrVerticalLayoutGroup : Behaviour
    {
        public float spacing;
        public bool childControlHeight, childControlWidth;
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class LayoutElement : Behaviour
    {
        public float minHeight;
    }
}
