/*
 * Runs a single-selection tool bar. At Start it collects every InputHandlerButton under its
 * GameObject, subscribes to each one's onSelected, resets all of them to unselected and then
 * selects the first. Selecting a button unselects the previous one, tells the injected input event
 * system to select the new button's controller, and colours the new button. currentInputHandler
 * tracks the button that is currently active.
 */
using System.Collections.Generic;
using Zenject;
using UnityEngine;
using VALROVIA.FractionTool;
using VALROVIA.FractionTool.Polygon;
using VALROVIA.InputEventSystem;

namespace TalreLin.School.Activities.FractionShape_Sandbox.InputToolBar
{
    public class InputToolBar : MonoBehaviour
    {
        [Inject] private IInputEventSystem inputEventHandlerManager;
        [SerializeField] private List<InputHandlerButton> inputHandlerButtons = new List<InputHandlerButton>();
        [SerializeField] private Color selectedColor = Color.green;
        [SerializeField] private Color unselectedColor = Color.white;
        private InputHandlerButton currentInputHandler;

        void Start()
        {
            Init();
        }

        private void Init()
        {
            var inputs = gameObject.GetComponentsRecu<InputHandlerButton>();
            // Buttons found under the GameObject are appended to any already assigned in the
            // Inspector, so a button present in both places appears in the list twice.
            inputHandlerButtons.AddRange(inputs);
            inputHandlerButtons.ForEach(x => { x.onSelected += SelecteButton; });
            // Resetting first gives every button the unselected colour and unselects each
            // controller in the event system before the first selection.
            UnselectedAll();
            if (inputHandlerButtons.Count > 0)
            {
                SelecteButton(inputHandlerButtons[0]);
            }
        }

        private void SelecteButton(InputHandlerButton _button)
        {
            if (currentInputHandler != null)
            {
                UnselecteButton(currentInputHandler);
            }

            currentInputHandler = null;
            // A button without a controller can still be selected and coloured, but nothing is
            // selected in the event system.
            if (_button.InputEventHandler != null)
            {
                inputEventHandlerManager.SelectInputHandler(_button.InputEventHandler);
            }

            _button.SetButtonColor(selectedColor);
            currentInputHandler = _button;
        }

        private void UnselecteButton(InputHandlerButton _button)
        {
            if (_button.InputEventHandler != null)
            {
                inputEventHandlerManager.UnselectInputHandler(_button.InputEventHandler);
            }

            _button.SetButtonColor(unselectedColor);
        }

        /// <summary>
        /// Leaves currentInputHandler set, so the next selection unselects that button again.
        /// </summary>
        public void UnselectedAll()
        {
            inputHandlerButtons.ForEach(x => { UnselecteButton(x); });
        }
    }
}
