/*
 * Wraps a ToggleGroup of child toggles and raises OnChange with the newly active toggle whenever a
 * selection turns one on. SetActiveToggle lets code select a toggle by object name and raises the
 * event only when asked.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace TalreLin.School.Core.Menus.ControlPanel.View
{
    public class ControlPanelToggleGroupItemView : ControlPanelItemView
    {
        public delegate void ChangedEventHandler(Toggle newActive);
        [SerializeField]
        private ToggleGroup toggleGroup;
        
        private Toggle[] toggles;
        /// <summary>
        /// Null when no toggle in the group is on.
        /// </summary>
        public Toggle Active => toggleGroup.ActiveToggles().FirstOrDefault();

        public event ChangedEventHandler OnChange;

        public override void Awake()
        {
            base.Awake();  
            // Only toggles present at Awake are tracked, so SetActiveToggle must not run before
            // Awake.
            toggles = GetComponentsInChildren<Toggle>();
            foreach (var toggle in toggles)
            {
                toggle.onValueChanged.AddListener(OnToggleValueChanged);
            }
        }

        void OnToggleValueChanged(bool isOn)
        {
            // Switching the selection fires an off event for the old toggle and an on event for
            // the new one. Ignoring the off event makes OnChange fire once per switch.
            if (!isOn)
            {
                return;
            }
            DoOnChange(Active);
        }

        void OnDestroy()
        {
            if (toggles == null)
            {
                return;
            }
            foreach (var toggle in toggles)
            {
                // Unity's null check skips child toggles that were destroyed first.
                if (toggle)
                {
                    toggle.onValueChanged.RemoveListener(OnToggleValueChanged);
                }
            }
        }

        protected virtual void DoOnChange(Toggle newActive)
        {
            OnChange?.Invoke(newActive);   
        }

        public void SetActiveToggle(string name, bool notify = false)
        {
            // The listeners are removed so the programmatic changes below do not raise OnChange on
            // their own.
            foreach (var toggle in toggles)
            {
                toggle.onValueChanged.RemoveListener(OnToggleValueChanged);
            }

            Toggle newActiveToggle = null;
            // If names repeat, the last matching toggle wins; an unknown name leaves the selection
            // unchanged.
            foreach (var t in toggles)
            {
                if (t.name == name)
                {
                    newActiveToggle = t;
                }
            }

            if (newActiveToggle)
            {
                toggleGroup.SetAllTogglesOff();
                newActiveToggle.isOn = true;
            }

            // Explicit notification stands in for the listener path, which is detached at this
            // point.
            if(notify && newActiveToggle)
            {
                toggleGroup.NotifyToggleOn(newActiveToggle);
                DoOnChange(newActiveToggle);
            }

            toggles.ToList().ForEach(
                t => t.onValueChanged.AddListener(OnToggleValueChanged)
            );
        }
    }
}
