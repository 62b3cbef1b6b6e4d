// Stand-in for the Unity engine's UI (UnityEngine.UI): graphics with a colour, Text, Image, RawImage,
// the selectables (Button, Toggle in its ToggleGroup, Scrollbar, InputField) and a TextGenerator that
// breaks text into lines by a width in characters taken from the rect and the font size.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : Behaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform
        {
            get { return GetComponent<RectTransform>(); }
        }
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = string.Empty;
        public int fontSize = 14;

        public TextGenerationSettings GetGenerationSettings(Vector2 extents)
        {
            return new TextGenerationSettings { generationExtents = extents, fontSize = fontSize };
        }
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
    }

    [RequireComponent(typeof(RectTransform))]
    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] bool on;
        ToggleGroup toggleGroup;

        public ToggleGroup group
        {
            get { return toggleGroup; }
            set
            {
                toggleGroup = value;
                value.toggles.Add(this);
            }
        }

        /// <summary>
        /// Setting another value invokes onValueChanged. In a group, turning one on turns the others
        /// off first, and where the group allows no switch-off the only one on stays on.
        /// </summary>
        public bool isOn
        {
            get { return on; }
            set
            {
                if (!value && group != null && !group.allowSwitchOff && !group.toggles.Exists(t => t != this && t.isOn)) return;
                if (on == value) return;
                on = value;
                if (value && group != null)
                    foreach (Toggle t in group.toggles)
                        if (t != this) t.isOn = false;
                onValueChanged.Invoke(value);
            }
        }

        /// <summary>Sets the value as isOn does, without invoking this toggle's onValueChanged.</summary>
        public void SetIsOnWithoutNotify(bool value)
        {
            ToggleEvent listeners = onValueChanged;
            onValueChanged = new ToggleEvent();
            isOn = value;
            onValueChanged = listeners;
        }
    }

    public class ToggleGroup : Behaviour
    {
        public bool allowSwitchOff;
        internal readonly List<Toggle> toggles = new List<Toggle>();
    }

    public class Scrollbar : Selectable
    {
        public float size;
    }

    public class InputField : Selectable
    {
        public string text = string.Empty;
    }

    public struct TextGenerationSettings
    {
        public Vector2 generationExtents;
        public int fontSize;
    }

    public struct UILineInfo
    {
        public int startCharIdx;
    }

    public class TextGenerator
    {
        readonly List<UILineInfo> lineList = new List<UILineInfo>();

        public IList<UILineInfo> lines { get { return lineList; } }
        public int lineCount { get { return lineList.Count; } }

        /// <summary>Breaks at line ends and, past the width (characters of half the font size), at the last space.</summary>
        public bool Populate(string str, TextGenerationSettings settings)
        {
            lineList.Clear();
            int width = Math.Max(1, (int)(settings.generationExtents.x / Math.Max(1f, settings.fontSize * 0.5f)));
            int start = 0;
            lineList.Add(new UILineInfo { startCharIdx = 0 });
            for (int i = 0; i < str.Length; i++)
            {
                if (str[i] == '\n')
                {
                    start = i + 1;
                    lineList.Add(new UILineInfo { startCharIdx = start });
                }
                else if (i - start >= width)
                {
                    int space = str.LastIndexOf(' ', i, i - start);
                    start = space > start ? space + 1 : i;
                    lineList.Add(new UILineInfo { startCharIdx = start });
                }
            }
            return true;
        }
    }
}
