// Stand-ins for UnityEngine.UI: the widgets keep their state (colour, sprite, text, value, selection); nothing is drawn.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = new Color(1, 1, 1, 1);
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }

        public Sprite overrideSprite { get; set; }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = string.Empty;

        public int fontSize { get; set; } = 14;

        public FontStyle fontStyle { get; set; }
    }

    public class Selectable : MonoBehaviour
    {
        public void Select()
        {
            if (EventSystem.current)
            {
                EventSystem.current.currentSelectedGameObject = gameObject;
            }
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        /// <summary>
        /// This is a plain flag here, while Unity's setter also invokes the toggle's onValueChanged
        /// listeners.
        /// </summary>
        public bool isOn { get; set; }
    }

    public class InputField : Selectable
    {
        /// <summary>
        /// This is a plain value here, while Unity's setter also invokes the field's onValueChanged
        /// listeners.
        /// </summary>
        public string text { get; set; } = string.Empty;

        public void ActivateInputField()
        {
            Select();
        }
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text { get; set; }
        }

        public List<OptionData> options { get; set; } = new List<OptionData>();

        public int value { get; set; }

        public void ClearOptions()
        {
            options.Clear();
            value = 0;
        }
    }
}
