using TalreLin.School.Core.Menus.ControlPanel;
using UnityEngine;
using UnityEngine.UI;
using valrovia.ViewSystem;
using Zenject;

namespace TalreLin.School.Core.Menus.ControlPanel.View
{
    /// <summary>
    /// Collapsible control panel view. It registers itself with the injected ControlPanelManager,
    /// if there is one, for its lifetime. A click on toggleButton flips its visibility, and callers
    /// can look up item views by child name under container.
    /// </summary>
    public class ControlPanelView : valrovia.ViewSystem.View
    {
        [InjectOptional]
        private ControlPanelManager controller;

        [SerializeField]
        private Button toggleButton;

        [SerializeField]
        private Transform container;

        private void Awake()
        {
            // InjectOptional leaves controller null when no manager is bound, and registration is
            // then skipped.
            controller?.Register(this);
        }

        public override void Start()
        {
            base.Start();

            toggleButton.onClick.AddListener(OnToggle);
        }

        void OnDestroy()
        {
            controller?.Unregister(this);
        }

        void OnToggle()
        {
            SetVisible(!Visible);
        }

        public ControlPanelItemView GetItem(string name)
        {
            // Transform.Find with a plain name searches only the direct children of container.
            // Null is returned when no child matches or the child lacks the component.
            var tr = container.Find(name);
            if(!tr)
            {
                return null;
            }

            return tr.GetComponent<ControlPanelItemView>();
        }

        public T GetItem<T>(string name) where T : ControlPanelItemView
        {
            var tr = container.Find(name);
            if (!tr)
            {
                return null;
            }

            return tr.GetComponent<T>();
        }
    }
}
