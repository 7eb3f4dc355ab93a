/*
 * Shows one of two indicator objects for the machine's auto mode flag.
 */
using UnityEngine;

namespace TalreLin.School.Activities.GroupingMachine_Sandbox.Scripts.View
{
    /// <summary>Shows whether the machine is in auto mode.</summary>
    public class GroupingPlatformAutoModeStateViewController : MonoBehaviour
    {
        [SerializeField] private GameObject autoModeOn;
        [SerializeField] private GameObject autoModeOff;

        public void Init(bool autoMode)
        {
            // After Init exactly one of the two objects is active, whatever their state before.
            autoModeOn.SetActive(autoMode);
            autoModeOff.SetActive(!autoMode);
        }
    }
}
