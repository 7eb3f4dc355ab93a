/*
 * Links input controllers to listeners. Selecting a controller adds it to the selected list and
 * subscribes to its onEvent. Each event received then goes to every registered listener, in
 * registration order, and unselecting reverses both steps. Trigger handlers register separately
 * and read the selected list to find which controllers to drive. Every add, remove, select and
 * unselect call ignores duplicates and entries that are not present.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace VALROVIA.InputEventSystem
{
    public class InputEventSystemMono : MonoBehaviour, IInputEventSystem
    {
        private List<IInputEventController> inputEventHandlers = new List<IInputEventController>();
        /// <summary>
        /// Returns the live list, not a copy, so callers see later selections and changes rather
        /// than a snapshot.
        /// </summary>
        public List<IInputEventController> SelectedInputHandler { get { return inputEventHandlers; } }
        /// <summary>
        /// Raised after each actual change, passing the same live list.
        /// </summary>
        public event Action<List<IInputEventController>> onSelectedInputHandlerChange;

        /// <summary>
        /// Holds the trigger handlers registered through AddInputEventController; this class only
        /// adds to and removes from it.
        /// </summary>
        private List<IInputEventTriggerHandler> inputEventHandlerController = new List<IInputEventTriggerHandler>();
        private List<IInputEventSystemListener> inputEventListeners = new List<IInputEventSystemListener>();

        public void AddInputEventController(IInputEventTriggerHandler _inputEventController)
        {
            if (!inputEventHandlerController.Contains(_inputEventController))
            {
                inputEventHandlerController.Add(_inputEventController);
            }
        }

        public void RemoveInputEventController(IInputEventTriggerHandler _inputEventController)
        {
            if (inputEventHandlerController.Contains(_inputEventController))
            {
                inputEventHandlerController.Remove(_inputEventController);
            }
        }

        public void SelectInputHandler(IInputEventController _inputEventHandler)
        {
            if (!inputEventHandlers.Contains(_inputEventHandler))
            {
                inputEventHandlers.Add(_inputEventHandler);
                // The Contains check means the subscription is made only once per selection, so
                // one controller's event is not forwarded twice.
                _inputEventHandler.onEvent += ReceiveInputEventHandlerEvent;

                if (onSelectedInputHandlerChange != null)
                {
                    onSelectedInputHandlerChange.Invoke(inputEventHandlers);
                }
            }
        }

        public void UnselectInputHandler(IInputEventController _inputEventHandler)
        {
            if (inputEventHandlers.Contains(_inputEventHandler))
            {
                inputEventHandlers.Remove(_inputEventHandler);
                // Unsubscribing here is what stops a deselected controller's events from reaching
                // listeners.
                _inputEventHandler.onEvent -= ReceiveInputEventHandlerEvent;

                if (onSelectedInputHandlerChange != null)
                {
                    onSelectedInputHandlerChange.Invoke(inputEventHandlers);
                }
            }
        }

        public void AddInputEventListener(IInputEventSystemListener _inputEventListener)
        {
            if (!inputEventListeners.Contains(_inputEventListener))
            {
                inputEventListeners.Add(_inputEventListener);
            }
        }

        public void RemoveInputEventListener(IInputEventSystemListener _inputEventListener)
        {
            if (inputEventListeners.Contains(_inputEventListener))
            {
                inputEventListeners.Remove(_inputEventListener);
            }
        }

        /// <summary>
        /// Called through the onEvent of a selected controller, and passes the event on unchanged
        /// to each listener.
        /// </summary>
        private void ReceiveInputEventHandlerEvent(IInputEventController _eventHandler, PointerEventData _pointerData, object[] _args, InputEventType _eventType)
        {
            for (int i = 0; i < inputEventListeners.Count; i++)
            {
                inputEventListeners[i].ReceiveEvent(_eventHandler, _pointerData, _args, _eventType);
            }
        }
    }
}
