/*
 * Asset that lists the input tools the control panel offers. Each entry pairs a tool name with an
 * availability flag; entries are edited in the inspector and read through InputToolsInfo as a
 * read-only sequence.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalreLin.School.Core.Menus.ControlPanel
{
    [CreateAssetMenu(fileName = "ControlPanelSettings", menuName = "We Want To Create/ControlPanelSettings", order = 1)]
    public class ControlPanelSettings : ScriptableObject
    {
        [SerializeField]
        private List<ControlPanelItemInfo> inputToolsInfo = new List<ControlPanelItemInfo>();
        public IEnumerable<ControlPanelItemInfo> InputToolsInfo => inputToolsInfo;

        [System.Serializable]
        public class ControlPanelItemInfo
        {
            /// <summary>
            /// An entry defaults to an empty name and unavailable until it is set in the asset.
            /// </summary>
            [SerializeField]
            private string toolName = "";
            public string ToolName => toolName;

            [SerializeField]
            private bool toolAvailable;
            public bool ToolAvailable => toolAvailable;
        }
    }
}
