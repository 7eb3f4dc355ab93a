using System.Linq;
using TalreLin.School.Core.Menus.ControlPanel.View;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TalreLin.School.Core.Menus.ControlPanel
{
    /// <summary>
    /// The "Input" item of the control panel: one toggle per input style (named after the style),
    /// those the activity's ControlPanelSettings leave out hidden; the chosen one is the pipes'
    /// style. MaxValue caps the numbers the input makes.
    /// </summary>
    [RequireComponent(typeof(ControlPanelManager))]
    public class ControlPanelInputController : MonoBehaviour
    {
        [InjectOptional]
        private ControlPanelSettings settings;
        [InjectOptional]
        private ControlPanelInputPipeController pipeController;

        private ControlPanelToggleGroupItemView input;

        public int MaxValue { get; private set; }

        void Start()
        {
            input = GetComponent<ControlPanelManager>().GetControlPanelItem<ControlPanelToggleGroupItemView>("Input");
            if (input == null)
            {
                return;
            }
            if (settings != null)
            {
                foreach (var toggle in input.GetComponentsInChildren<Toggle>(true))
                {
                    var info = settings.InputToolsInfo.FirstOrDefault(i => i.ToolName == toggle.name);
                    toggle.gameObject.SetActive(info == null || info.ToolAvailable);
                }
            }
            input.OnChange += OnInputChanged;
        }

        void OnInputChanged(Toggle newActive)
        {
            if (pipeController != null && System.Enum.TryParse(newActive.name, out ControlPanelInputPipeController.Style style))
            {
                pipeController.SetStyle(style);
            }
        }

        public void SetMaxValue(int maxValue)
        {
            MaxValue = maxValue;
        }

        /// <summary>
        /// The style the activity starts with, chosen before the panel is shown.
        /// </summary>
        public void SetInputToolStartStyle(ControlPanelInputPipeController.Style style)
        {
            SetInputToolStyle(style);
        }

        public void SetInputToolStyle(ControlPanelInputPipeController.Style style)
        {
            if (input == null)
            {
                input = GetComponent<ControlPanelManager>().GetControlPanelItem<ControlPanelToggleGroupItemView>("Input");
            }
            input?.SetActiveToggle(style.ToString());
            pipeController?.SetStyle(style);
        }
    }
}
