using System;
using TalreLin.School.Core.Menus.ControlPanel;
using TalreLin.School.Core.Tools.EntitySystem.Manager;
using TalreLin.School.Core.Valuables.Scripts;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TalreLin.School.Core.Tools.Pipes2D
{
    /// <summary>
    /// A pipe that makes valuables: a click makes one piece of its value, or, with numerical input, the number
    /// written in its field. It registers with the scene's current cube or valuable spawner controller.
    /// </summary>
    public class PipeButton : MonoBehaviour, IPipeButton
    {
        [Inject]
        private IEntitySpawnerControllerManager controllerManager;

        [InjectOptional]
        private ControlPanelInputPipeController pipeController;

        [SerializeField]
        private Button button;

        [SerializeField]
        private InputField input;

        [SerializeField]
        private bool useNumericalInput;

        [SerializeField]
        private int value = 1;

        [SerializeField]
        private int place;

        /// <summary>The kind of valuable this pipe makes (apples, nooms...) in a scene with a spawner of each kind.</summary>
        [SerializeField]
        private EntitySystem.EntityType.EntityType valuableType;

        public event Action<IPipe> onClick;

        public event Action<IPipeButton> onCreateByClick;

        public event Action<IPipeButton, int> onCreateByInput;

        private Type type = typeof(ValuableBase);

        public Type pipeType
        {
            get { return type; }
        }

        public bool UseNumericalInput
        {
            get { return useNumericalInput; }
        }

        public int Value
        {
            get { return value; }
        }

        /// <summary>
        /// The value of the pieces a click makes from now on.
        /// </summary>
        public void SetValue(int _value)
        {
            value = _value;
        }

        public int Place
        {
            get { return place; }
        }

        public Transform Transform
        {
            get { return transform; }
        }

        private void Start()
        {
            // A pipe of a kind of valuables makes them for that kind's controller; otherwise, in a place-value scene, the
            // pipe makes cubes for the cubes' controller, or else valuables.
            var kind = controllerManager.GetCurrentController<ValuableBase>(valuableType);
            var cubes = controllerManager.GetCurrentController<PlaceValueCube.Entity.PlaceValueCube>();
            if (valuableType != null && kind != null)
                kind.RegisterPipeButton(this);
            else if (cubes != null)
            {
                type = typeof(PlaceValueCube.Entity.PlaceValueCube);
                cubes.RegisterPipeButton(this);
            }
            else
                controllerManager.GetCurrentController<ValuableBase>().RegisterPipeButton(this);
            button.onClick.AddListener(OnButtonClicked);
        }

        private void OnButtonClicked()
        {
            if (pipeController != null)
                pipeController.CurrentPipe = this;
            onClick?.Invoke(this);
            if (useNumericalInput && int.TryParse(input.text, out int written))
                CreateNumsByInput(written);
            else
                CreateNumByClick();
        }

        public void CreateNumsByInput(int val)
        {
            onCreateByInput?.Invoke(this, val);
        }

        public void CreateNumByClick()
        {
            onCreateByClick?.Invoke(this);
        }

        public void SetActive(bool active)
        {
            button.interactable = active;
        }
    }
}
