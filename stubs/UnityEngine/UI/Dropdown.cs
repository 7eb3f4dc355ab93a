// Stand-in for the Unity engine (UnityEngine.UI): Dropdown, its options and chosen value (no list is opened).
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>
    /// Clicks open no option list here, unlike Unity's Dropdown, which shows its list when clicked;
    /// the value changes only through code.
    /// </summary>
    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public OptionData(string text) { this.text = text; }
            public string text { get; set; }
        }

        public class DropdownEvent : UnityEvent<int> { }

        int current;

        public List<OptionData> options { get; set; } = new List<OptionData>();
        public Text captionText { get; set; }
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();
        public int value { get => current; set => Set(value, true); }

        public void SetValueWithoutNotify(int input) => Set(input, false);

        void Set(int input, bool notify)
        {
            if (options.Count == 0 || input == current) return;
            current = Mathf.Clamp(input, 0, options.Count - 1);
            RefreshShownValue();
            if (notify) onValueChanged.Invoke(current);
        }

        public void RefreshShownValue()
        {
            if (captionText != null) captionText.text = current < options.Count ? options[current].text : "";
        }

        public void AddOptions(List<string> labels)
        {
            foreach (var l in labels) options.Add(new OptionData(l));
            RefreshShownValue();
        }
    }
}
