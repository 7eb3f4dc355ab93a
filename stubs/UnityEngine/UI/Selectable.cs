// Stand-in for the Unity engine (UnityEngine.UI): Selectable, Button, Toggle, ToggleGroup and Slider, raised by pointer clicks and by code.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        Graphic graphic;

        public bool interactable { get; set; } = true;
        public Graphic targetGraphic { get => graphic != null ? graphic : graphic = GetComponent<Graphic>(); set => graphic = value; }
        public Image image => targetGraphic as Image;

        // Interactable itself, active and enabled, and not under a CanvasGroup that forbids interaction.
        internal bool Usable => interactable && isActiveAndEnabled && CanvasGroup.Allow(transform, false);
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        /// <summary>
        /// Unity reacts only to the left button; here a click with any button invokes onClick.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (Usable) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }

        bool on;
        ToggleGroup toggleGroup;

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        public bool isOn { get => on; set => Set(value, true); }

        public ToggleGroup group
        {
            get => toggleGroup;
            set
            {
                toggleGroup?.toggles.Remove(this);
                toggleGroup = value;
                toggleGroup?.toggles.Add(this);
                if (on && toggleGroup != null) toggleGroup.NotifyToggleOn(this);
            }
        }

        internal void Set(bool value, bool notify)
        {
            if (on == value) return;
            on = value;
            // In a group one toggle stays on unless the group allows none; turning one on turns the others off first.
            if (toggleGroup != null && isActiveAndEnabled && (on || (!toggleGroup.allowSwitchOff && !toggleGroup.AnyTogglesOn())))
            {
                on = true;
                toggleGroup.NotifyToggleOn(this, notify);
            }
            if (notify) onValueChanged.Invoke(on);
        }

        /// <summary>
        /// As with Button, any pointer button flips the toggle here, not only the left one as in
        /// Unity.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (Usable) isOn = !isOn;
        }
    }

    public class ToggleGroup : MonoBehaviour
    {
        internal readonly List<Toggle> toggles = new List<Toggle>();

        public bool allowSwitchOff { get; set; }

        public IEnumerable<Toggle> ActiveToggles() => toggles.Where(t => t != null && t.isOn);
        public bool AnyTogglesOn() => ActiveToggles().Any();

        public void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
        {
            foreach (var t in toggles.ToArray())
                if (t != toggle && t != null) t.Set(false, sendCallback);
        }

        public void SetAllTogglesOff(bool sendCallback = true)
        {
            bool allow = allowSwitchOff;
            allowSwitchOff = true;
            foreach (var t in toggles.ToArray())
                if (t != null) t.Set(false, sendCallback);
            allowSwitchOff = allow;
        }
    }

    // The value follows the pointer along the slider's width while pressed or dragged.
    public class Slider : Selectable, IPointerDownHandler, IDragHandler
    {
        public class SliderEvent : UnityEvent<float> { }

        float current;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;
        public float value
        {
            get => current;
            set
            {
                value = Mathf.Clamp(value, Mathf.Min(minValue, maxValue), Mathf.Max(minValue, maxValue));
                if (current == value) return;
                current = value;
                onValueChanged.Invoke(current);
            }
        }

        public void OnPointerDown(PointerEventData eventData) => Follow(eventData);
        public void OnDrag(PointerEventData eventData) => Follow(eventData);

        /// <summary>
        /// Unity measures along the handle's slide area and honours the direction setting; here the
        /// value always runs left to right over the slider's own rect.
        /// </summary>
        void Follow(PointerEventData eventData)
        {
            var rt = transform as RectTransform;
            if (!Usable || rt == null || !RectTransformUtility.ScreenPointToLocalPointInRectangle(rt, eventData.position,
                    GetComponentInParent<Canvas>()?.EventCamera, out var p)) return;
            var r = rt.rect;
            if (r.width > 0f) value = minValue + (maxValue - minValue) * Mathf.Clamp01((p.x - r.x) / r.width);
        }
    }
}
