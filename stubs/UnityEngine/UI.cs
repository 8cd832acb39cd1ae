// Stand-in for the Unity engine's uGUI components (UnityEngine.UI): Text, Image, Button,
// InputField, Toggle, Dropdown, Slider, Scrollbar and their Selectable base. The stand-in draws
// no pixels: each change of a Text's text is written to standard output as "[object name] text";
// the rest keep what the code sets, and the host reaches Button.onClick and Dropdown.value as the
// player's clicks and choices.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class UIBehaviour : Behaviour
    {
    }

    public class Text : UIBehaviour
    {
        private string content = string.Empty;

        public string text
        {
            get { return content; }
            set
            {
                string v = value ?? string.Empty;
                if (v == content)
                {
                    return;
                }
                content = v;
                Console.Out.WriteLine("[" + name + "] " + v);
            }
        }
    }

    public class Image : UIBehaviour
    {
        private Sprite overriding;

        public Sprite sprite { get; set; }

        /// <summary>The sprite shown in place of sprite; reading it gives sprite when none is set.</summary>
        public Sprite overrideSprite
        {
            get { return overriding != null ? overriding : sprite; }
            set { overriding = value; }
        }

        public float fillAmount { get; set; } = 1f;

        public bool fillClockwise { get; set; } = true;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [NonSerialized]
        private readonly ButtonClickedEvent clicked = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return clicked; }
        }
    }

    public class InputField : Selectable
    {
        public string text { get; set; } = string.Empty;
    }

    public class Toggle : Selectable
    {
        public bool isOn { get; set; }
    }

    public class Slider : Selectable
    {
        public float value { get; set; }
    }

    public class Scrollbar : Selectable
    {
        public float value { get; set; }
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text { get; set; }
        }

        public class DropdownEvent : UnityEvent<int>
        {
        }

        private int selected;
        [NonSerialized]
        private readonly DropdownEvent changed = new DropdownEvent();

        public List<OptionData> options { get; set; } = new List<OptionData>();

        /// <summary>The chosen option's index; a change calls onValueChanged with it.</summary>
        public int value
        {
            get { return selected; }
            set
            {
                if (value == selected)
                {
                    return;
                }
                selected = value;
                changed.Invoke(value);
            }
        }

        public DropdownEvent onValueChanged
        {
            get { return changed; }
        }
    }
}
