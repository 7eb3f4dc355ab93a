/*
 * Connects control panel toggles to classroom features. On Start it looks up the "Hand", "Help",
 * "HelpTools" and "Rubber" toggle items through the sibling ControlPanelManager and subscribes to
 * their value changes. The hand toggle mirrors TeacherMode.AllowSeeHand, and the rubber toggle
 * drives Rubber.IsActive. Each help toggle opens and closes its own HelpDisplayer and subscribes
 * to that displayer's OnHide, so the toggle turns back off when the help is closed by other means.
 * Displayers can be assigned through the public properties before Start; otherwise they are picked
 * from the scene by object name.
 */
using TalreLin.AccountServices.TeacherAccess;
using TalreLin.School.Core.Menus.ControlPanel.View;
using TalreLin.School.Core.Tools;
using TalreLin.School.Helps;
using System.Linq;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Core.Menus.ControlPanel
{
    [RequireComponent(typeof(ControlPanelManager))]
    public class ControlPanelOptionController : MonoBehaviour
    {
        [Inject]
        private TeacherMode teacherMode;
        [SerializeField]
        private Rubber rubber;

        private ControlPanelManager controller;
        private ControlPanelToggleItemView handToggle;
        private ControlPanelToggleItemView helpToggle;
        private ControlPanelToggleItemView helpToolsToggle;
        private ControlPanelToggleItemView rubberToggle;

        /// <summary>
        /// Either assigned from outside or found in Start. It stays null if the scene has no match,
        /// and the help toggle then does nothing.
        /// </summary>
        private HelpDisplayer helpDisplayer;
        public HelpDisplayer HelpDisplayer
        {
            get => helpDisplayer;
            set => helpDisplayer = value;
        }

        private HelpDisplayer helpToolsDisplayer;
        public HelpDisplayer HelpToolsDisplayer
        {
            get => helpToolsDisplayer;
            set => helpToolsDisplayer = value;
        }


        void Start()
        {
            controller = GetComponent<ControlPanelManager>();

            // All four items are required, because each one is dereferenced below without a null
            // check.
            handToggle = controller.GetControlPanelItem<ControlPanelToggleItemView>("Hand");
            helpToggle = controller.GetControlPanelItem<ControlPanelToggleItemView>("Help");
            helpToolsToggle = controller.GetControlPanelItem<ControlPanelToggleItemView>("HelpTools");
            rubberToggle = controller.GetControlPanelItem<ControlPanelToggleItemView>("Rubber");

            // The value is set before the listener is added, so the initial state is not written
            // back to TeacherMode.
            handToggle.Toggle.isOn = teacherMode.AllowSeeHand;
            handToggle.Toggle.onValueChanged.AddListener(OnHandToggleChanged);

            helpToggle.Toggle.onValueChanged.AddListener(OnHelpToggleChanged);
            helpToolsToggle.Toggle.onValueChanged.AddListener(OnHelpToolsToggleChanged);

            rubberToggle.Toggle.onValueChanged.AddListener(OnRubberToggleChanged);

            // FindObjectsOfType returns only active objects, so a displayer that is inactive at
            // Start is not found.
            HelpDisplayer[] allHelpDisplayers = FindObjectsOfType<HelpDisplayer>();
            // Unity's implicit bool check keeps a displayer that was assigned through the
            // property, as long as it still exists. Otherwise the first displayer whose object
            // name lacks "Tool" becomes the help displayer, and the first whose name contains it
            // becomes the tools displayer. For example, objects "Help" and "HelpTool" give Help
            // and HelpTool. The match is case-sensitive, and a field stays null when no object
            // qualifies.
            helpDisplayer = helpDisplayer ? helpDisplayer : allHelpDisplayers.FirstOrDefault(h => !h.name.Contains("Tool"));
            helpToolsDisplayer = helpToolsDisplayer ? helpToolsDisplayer : allHelpDisplayers.FirstOrDefault(h => h.name.Contains("Tool"));
        }

        private void OnHelpToggleChanged(bool isOn)
        {
            if (helpDisplayer == null)
            {
                return;
            }

            if (isOn)
            {
                helpDisplayer.ShowHelp();
                // Subscribing after the help is shown lets OnHelpDisplayerHide reset the toggle
                // when the displayer hides itself.
                helpDisplayer.OnHide += OnHelpDisplayerHide;
            }
            else
            {
                helpDisplayer.HideHelp();
            }
        }

        /// <summary>
        /// This handler unsubscribes first and then turns the toggle off. If the toggle was on,
        /// that change runs OnHelpToggleChanged(false), which calls HideHelp.
        /// </summary>
        void OnHelpDisplayerHide()
        {
            if (helpDisplayer != null)
            {
                helpDisplayer.OnHide -= OnHelpDisplayerHide;
            }
            helpToggle.Toggle.isOn = false;
        }


        private void OnHelpToolsToggleChanged(bool isOn)
        {
            if (helpToolsDisplayer == null)
            {
                return;
            }

            if (isOn)
            {
                helpToolsDisplayer.ShowHelp();
                helpToolsDisplayer.OnHide += OnHelpToolsDisplayerHide;
            }
            else
            {
                helpToolsDisplayer.HideHelp();
            }
        }

        /// <summary>
        /// Counterpart of OnHelpDisplayerHide for the tools displayer and its toggle.
        /// </summary>
        void OnHelpToolsDisplayerHide()
        {
            if (helpToolsDisplayer != null)
            {
                helpToolsDisplayer.OnHide -= OnHelpToolsDisplayerHide;
            }
            helpToolsToggle.Toggle.isOn = false;
        }
        
        private void OnHandToggleChanged(bool isOn)
        {
            // The value is written straight through, so TeacherMode holds the state, not this
            // class.
            teacherMode.AllowSeeHand = isOn;
        }

        private void OnRubberToggleChanged(bool isOn)
        {
            rubber.IsActive = isOn;
        }
    }
}
