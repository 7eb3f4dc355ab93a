/*
 * Links the grouper state controller to its toggle button. It shows the current state's name at
 * start, and each click moves the controller to its next state and shows that state's name.
 */
using TalreLin.School.Core.Tools.PlaceValueCube.Controllers;
using TalreLin.Views;
using UnityEngine;

namespace TalreLin.School.Core.Tools.PlaceValueCube.View
{
    public class PlaceValueGrouperStateViewController : MonoBehaviour
    {  
        [SerializeField]
        private PlaceValueGrouperStateController controller;

        [SerializeField]
        private PlaceValueGrouperStateToggler toggle;

        private void Start()
        {
            toggle.OnClick += OnClick;
            // Subscribes before showing the first state, so the toggle's tweens are already built
            // by its own Start when SetState restarts them.
            Refresh(controller.GetState().name);
        }

        private void OnDestroy()
        {
            toggle.OnClick -= OnClick;
        }

        private void OnClick()
        {
            Refresh(controller.NextState().name);
        }

        private void Refresh(string state)
        {
            toggle.SetState(state);
        }
    }
}
