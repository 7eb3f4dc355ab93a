/*
 * In Negative place-value mode, while the control panel shows the pipe for place-value cubes, this
 * rewrites the uint input's screen text as the value over 1000 with three decimals in the current
 * UI culture. It subscribes to the input's value changes when that pipe becomes visible and
 * unsubscribes otherwise or on destroy.
 */
using TalreLin.NumericalInput;
using TalreLin.NumericalInput.InputType;
using TalreLin.NumericalInput.Inputs;
using TalreLin.School.Core.Menus.ControlPanel;
using TalreLin.School.Core.Tools.PlaceValueCube.Entity;
using TalreLin.School.Core.Tools.PlaceValueCube.Installers;
using UnityEngine;
using VALROVIA.Glocalization;
using Zenject;

namespace TalreLin.School.Core.Tools.PlaceValueCube.Controllers
{
    public class PlaceValueInputTextOverrider : MonoBehaviour
    {
        [Inject] private ControlPanelInputPipeController pipeController;

        [Inject] private NumericalInputMultiplexer inputMultiplexer;

        [SerializeField] private NumericalInputType inputType;

        [Inject] private PlaceValueMode placeValueMode;

        [Inject] private LocaleManager localeManager;

        private NumericalTextInputBase<uint> input;

        void Start()
        {
            // The as-cast yields null for any other input type, which OnDestroy checks before
            // unsubscribing.
            input = inputMultiplexer.GetInput<uint>(inputType) as NumericalTextInputBase<uint>;
            pipeController.onInputVisibleChanged += PipeControllerInputVisibleChanged;
        }

        private void OnDestroy()
        {
            pipeController.onInputVisibleChanged -= PipeControllerInputVisibleChanged;
            if (null != input)
            {
                input.onValueChanged -= OnValueChanged;
            }
        }

        private void PipeControllerInputVisibleChanged(bool visible)
        {
            if (placeValueMode == PlaceValueMode.Negative && visible
                && pipeController.CurrentPipe.pipeType == typeof(Entity.PlaceValueCube))
            {
                input.onValueChanged += OnValueChanged;
                // Writes 0.000 at once so the screen text matches before the first edit.
                OnValueChanged(0);
            }
            else
            {
                input.onValueChanged -= OnValueChanged;
            }
        }

        private void OnValueChanged(uint value)
        {
            // Example: 1234 becomes 1.234, using the culture's decimal separator, such as a comma
            // in French.
            input.ScreenText.text = string.Format(localeManager.CurrentLocaleUI.CultureInfo, "{0:0.000}", value / 1000F);
        }
    }
}
