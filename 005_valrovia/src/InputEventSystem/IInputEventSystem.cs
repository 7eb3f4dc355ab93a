/*
 * Declares the hub that links tools, trigger handlers and listeners. SelectedInputHandler holds
 * the selected tools as a list, and onSelectedInputHandlerChange passes that list.
 */
using System;
using System.Collections.Generic;

namespace VALROVIA.InputEventSystem
{
    /// <summary>
    /// Holds the selected controllers (tools), the trigger handlers and the listeners.
    /// </summary>
    public interface IInputEventSystem
    {
        List<IInputEventController> SelectedInputHandler { get; }

        event Action<List<IInputEventController>> onSelectedInputHandlerChange;

        /// <summary>
        /// Despite its name, it takes a trigger handler, not a controller.
        /// </summary>
        void AddInputEventController(IInputEventTriggerHandler _inputEventController);

        void RemoveInputEventController(IInputEventTriggerHandler _inputEventController);

        void SelectInputHandler(IInputEventController _inputEventHandler);

        void UnselectInputHandler(IInputEventController _inputEventHandler);

        void AddInputEventListener(IInputEventSystemListener _inputEventListener);

        void RemoveInputEventListener(IInputEventSystemListener _inputEventListener);
    }
}
