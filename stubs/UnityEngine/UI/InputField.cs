// Stand-in for the Unity engine (UnityEngine.UI): InputField, taking Input.inputString while selected by a click.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class InputField : Selectable, IPointerClickHandler
    {
        static InputField focused;
        string value = "";

        public string text { get => value; set => this.value = value ?? ""; }
        public bool isFocused => focused == this;

        public void OnPointerClick(PointerEventData eventData)
        {
            if (Usable) focused = this;
        }

        // Typed characters append, backspace removes the last one, return ends the edit.
        void Update()
        {
            if (!isFocused) return;
            if (!Usable) { focused = null; return; }
            foreach (char c in Input.inputString)
            {
                if (c == '\b') { if (value.Length > 0) value = value.Substring(0, value.Length - 1); }
                else if (c == '\n' || c == '\r') { focused = null; return; }
                else value += c;
            }
        }
    }
}
