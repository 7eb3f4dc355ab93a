/*
 * Trigger handler that turns the listed GameObjects and components off while no input controller
 * is selected, and back on once one is. Register subscribes to the event system's selection change
 * and applies the current selection at once. Unregister and OnDestroy drop the subscription. The
 * disabled flag limits re-enabling to the first non-empty selection after a disable.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using VALROVIA.InputEventSystem;

namespace TalreLin.School.Activities.FractionShape_Sandbox.InputTools
{
    public class InputEventTriggerHandlerPlus : InputEventTriggerHandler
    {
        [SerializeField] private List<GameObject> gameObjectsToDisbale;
        [SerializeField] private List<MonoBehaviour> componentsToDisbale;
        private bool disabled = false;

        /// <summary>
        /// Zenject calls this method during injection, passing the bound event system.
        /// </summary>
        [Inject]
        public override void Register(IInputEventSystem _manager)
        {
            base.Register(_manager);
            _manager.onSelectedInputHandlerChange += OnSelectedInputHandlerChange;
            // Applying the current selection right away covers a handler that registers after a
            // tool has already been chosen.
            OnSelectedInputHandlerChange(_manager.SelectedInputHandler);
        }

        public override void Unregister(IInputEventSystem _manager)
        {
            base.Unregister(_manager);
            _manager.onSelectedInputHandlerChange -= OnSelectedInputHandlerChange;
        }

        protected virtual void OnSelectedInputHandlerChange(List<IInputEventController> _selected)
        {
            if (_selected.Count == 0)
            {
                gameObjectsToDisbale.ForEach(x => x.SetActive(false));
                componentsToDisbale.ForEach(x => x.enabled = false);
                disabled = true;
            }
            else if (disabled)
            {
                disabled = false;
                gameObjectsToDisbale.ForEach(x => x.SetActive(true));
                componentsToDisbale.ForEach(x => x.enabled = true);
            }
        }

        private void OnDestroy()
        {
            // Relies on the manager reference held by the base class, so a handler that was never
            // registered skips unsubscribing and removal.
            if (inputEventHandlerManager != null)
            {
                inputEventHandlerManager.onSelectedInputHandlerChange -= OnSelectedInputHandlerChange;
                inputEventHandlerManager.RemoveInputEventController(this);
            }
        }
    }
}
