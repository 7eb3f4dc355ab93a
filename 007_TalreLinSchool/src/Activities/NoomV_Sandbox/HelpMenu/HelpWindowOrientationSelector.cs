using TalreLin.School.Core.Menus.ControlPanel;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Activities.NoomV_Sandbox.HelpMenu
{
    /// <summary>
    /// Selects which help window to use, based on it's vertical property and the current OS.
    /// Pass it the references for the vertical and horizontal help windows, and it will enable the correct one in start.
    /// </summary>
    public class HelpWindowOrientationSelector : MonoBehaviour
    {
        [SerializeField] private GameObject helpWindowHorizontal;
        [SerializeField] private GameObject helpWindowVertical;
        [SerializeField] private GameObject helpWindowToolHorizontal;
        [SerializeField] private GameObject helpWindowToolVertical;

        [SerializeField] private bool vertical;
        [SerializeField] private List<RuntimePlatform> forceHorizontalPlatforms;

        [Inject]
        private ControlPanelManager controlPanelManager;

        /// <summary>
        /// The platform override must run before the SetActive calls, so a forced platform never
        /// shows the vertical window.
        /// </summary>
        private void Start()
        {          
            if (forceHorizontalPlatforms.Contains(Application.platform))
            {
                vertical = false;
            }              
            // The null-conditional calls let any of the four windows be left unassigned, but the
            // chosen pair still needs a HelpDisplayer below.
            helpWindowHorizontal?.SetActive(!vertical);
            helpWindowVertical?.SetActive(vertical);
            helpWindowToolHorizontal?.SetActive(!vertical);
            helpWindowToolVertical?.SetActive(vertical);

            var controlPanelOptionController = controlPanelManager.GetComponent<ControlPanelOptionController>();
            // The control panel is pointed at whichever window was just enabled, so help opens in
            // the visible orientation.
            controlPanelOptionController.HelpDisplayer = (vertical ? helpWindowVertical: helpWindowHorizontal).GetComponent<Helps.HelpDisplayer>();
            controlPanelOptionController.HelpToolsDisplayer = (vertical ? helpWindowToolVertical : helpWindowToolHorizontal).GetComponent<Helps.HelpDisplayer>();
        }
    }
}
