using UnityEngine;
using UnityEngine.UI;

namespace TalreLin.School.Core.Menus.ControlPanel.View
{
    /// <summary>
    /// Control panel item that exposes a serialized Button for callers to wire up.
    /// </summary>
    public class ControlPanelButtonItemView : ControlPanelItemView
    {
        [SerializeField]
        private Button button;
        public Button Button => button;

    }
}
