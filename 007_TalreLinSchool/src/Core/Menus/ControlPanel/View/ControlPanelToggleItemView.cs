using UnityEngine;
using UnityEngine.UI;

namespace TalreLin.School.Core.Menus.ControlPanel.View
{
    /// <summary>
    /// Control panel item that exposes a serialized Toggle, which option controllers read and
    /// subscribe to.
    /// </summary>
    public class ControlPanelToggleItemView : ControlPanelItemView
    {
        [SerializeField]
        private Toggle toggle;
        public Toggle Toggle => toggle;
    }
}
