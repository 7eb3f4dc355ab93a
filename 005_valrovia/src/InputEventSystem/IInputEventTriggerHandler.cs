using UnityEngine;

namespace VALROVIA.InputEventSystem
{
    /// <summary>
    /// Receives the pointer on an object (its root) and hands the events to the system's selected
    /// controllers.
    /// </summary>
    public interface IInputEventTriggerHandler
    {
        GameObject Root { get; }

        void Register(IInputEventSystem _manager);

        void Unregister(IInputEventSystem _manager);
    }
}
