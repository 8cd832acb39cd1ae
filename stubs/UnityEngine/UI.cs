// Stand-in for the Unity engine's uGUI components (UnityEngine.UI): Text, Image, Button,
// InputField, Toggle, Dropdown, Slider and Scrollbar. The stand-in draws no pixels: each change of
// a Text's text is written to standard output as "[object name] text"; the rest keep what the code
// sets, a Button takes the event system's pointer click, and the host sets Dropdown.value as the player's choice.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Text : Behaviour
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

    public class Image : Behaviour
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

    public class Button : Behaviour, IPointerClickHandler
    {
        public bool interactable { get; set; } = true;

        public UnityEvent onClick { get; } = new UnityEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            onClick.Invoke();
        }
    }

    public class InputField : Behaviour
    {
        public string text { get; set; } = string.Empty;
    }

    public class Toggle : Behaviour
    {
        public bool isOn { get; set; }
    }

    public class Slider : Behaviour
    {
        public float value { get; set; }
    }

    public class Scrollbar : Behaviour
    {
        public float value { get; set; }
    }

    public class Dropdown : Behaviour
    {
        public class OptionData
        {
            public string text { get; set; }
        }

        private int selected;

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
                onValueChanged.Invoke(value);
            }
        }

        public UnityEvent<int> onValueChanged { get; } = new UnityEvent<int>();
    }
}
