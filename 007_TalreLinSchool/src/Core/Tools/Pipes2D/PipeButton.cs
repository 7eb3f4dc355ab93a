using System;
using TalreLin.School.Core.Menus.ControlPanel;
using TalreLin.School.Core.Tools.EntitySystem.Manager;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace TalreLin.School.Core.Tools.Pipes2D
{
    /// <summary>
    /// A pipe button giving pieces of T worth its value: a click makes one, unless the control panel's input tool is
    /// the written number, which then comes through CreateNumsByInput. It joins the scene's spawner controller of its
    /// type on Start.
    /// </summary>
    public abstract class PipeButton<T> : MonoBehaviour, IPipeButton, IPointerClickHandler
    {
        [Inject] private IEntitySpawnerControllerManager controllerManager;
        [Inject] private ControlPanelInputPipeController pipeController;

        [SerializeField] private EntitySystem.EntityType.EntityType valuableType;
        [SerializeField] private int value = 1;
        [SerializeField] private int place;

        public event Action<IPipe> onClick;
        public event Action<IPipeButton> onCreateByClick;
        public event Action<IPipeButton, int> onCreateByInput;

        public Type pipeType
        {
            get { return typeof(T); }
        }

        public bool UseNumericalInput
        {
            get { return pipeController.CurrentStyle == ControlPanelInputPipeController.Style.Write; }
        }

        public int Value
        {
            get { return value; }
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
            controllerManager.GetCurrentController<T>(valuableType).RegisterPipeButton(this);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            onClick?.Invoke(this);
            if (!UseNumericalInput)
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
            gameObject.SetActive(active);
        }
    }
}
