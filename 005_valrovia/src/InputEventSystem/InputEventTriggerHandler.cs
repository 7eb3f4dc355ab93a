/*
 * Trigger handler that Zenject registers with the input system during injection and that removes
 * itself from the system when destroyed.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace VALROVIA.InputEventSystem
{
    public class InputEventTriggerHandler : InputEventTriggerHandlerMono
    {
        [Inject]
        public override void Register(IInputEventSystem _manager)
        {
            base.Register(_manager);
        }

        /// <summary>
        /// Skipped when injection never ran, since the stored system is then null.
        /// </summary>
        void OnDestroy()
        {
            if (inputEventHandlerManager != null)
            {
                inputEventHandlerManager.RemoveInputEventController(this);
            }
        }
    }
}
