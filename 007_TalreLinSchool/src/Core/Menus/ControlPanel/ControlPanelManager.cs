using System.Collections.Generic;
using TalreLin.School.Core.Menus.ControlPanel.View;
using UnityEngine;

namespace TalreLin.School.Core.Menus.ControlPanel
{
    /// <summary>
    /// The activity's control panels ("Tools", "Options"), each registering itself on Awake, and
    /// their items found by name. The input and option controllers sit on the same GameObject.
    /// </summary>
    public class ControlPanelManager : MonoBehaviour
    {
        private readonly List<ControlPanelView> controlPanels = new List<ControlPanelView>();

        public void Register(ControlPanelView controlPanel)
        {
            controlPanels.Add(controlPanel);
        }

        public void Unregister(ControlPanelView controlPanel)
        {
            controlPanels.Remove(controlPanel);
        }

        public ControlPanelView GetControlPanel(string name)
        {
            return controlPanels.Find(p => p.name == name);
        }

        /// <summary>
        /// The first registered panel's item of that name; null when no panel has it.
        /// </summary>
        public T GetControlPanelItem<T>(string itemName) where T : ControlPanelItemView
        {
            foreach (var controlPanel in controlPanels)
            {
                T item = controlPanel.GetItem<T>(itemName);
                if (item != null)
                {
                    return item;
                }
            }
            return null;
        }
    }
}
