using UnityEngine.EventSystems;

namespace VALROVIA.InputEventSystem
{
    /// <summary>
    /// Hears every event of the selected controllers, forwarded by the input system.
    /// </summary>
    public interface IInputEventSystemListener
    {
        void Register(IInputEventSystem _manager);

        void Unregister(IInputEventSystem _manager);

        void ReceiveEvent(IInputEventController _eventHandler, PointerEventData _pointerData, object[] _args, InputEventType _eventType);
    }
}
