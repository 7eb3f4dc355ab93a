/*
 * Turns an EventTrigger into a button that sits inside a scroll view. The drag events are passed
 * on to the scroll view, so it still scrolls. A captured flag, shared by the added handlers, keeps
 * a press that became a drag from counting as a click.
 */
using System;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class EventTriggerExtension
{
    /// <summary>
    /// Makes the trigger a button inside a scroll view: drags go on to the scroll view, and a
    /// click that was not a drag calls <paramref name="_onClick"/> when <paramref name="_canClick"/>
    /// allows it.
    /// </summary>
    public static void MakeScrollableButtonInScrollRect(this EventTrigger _trigger, ScrollRect _scroll, Func<bool> _canClick, Action _onClick)
    {
        // Each call gets its own flag. Each new press clears it, so an earlier drag never blocks
        // the next tap.
        bool dragged = false;
        Add(_trigger, EventTriggerType.PointerDown, e => dragged = false);
        Add(_trigger, EventTriggerType.BeginDrag, e =>
        {
            dragged = true;
            if (_scroll != null)
            {
                // ValidateEventData casts the trigger's BaseEventData to the PointerEventData that
                // the scroll view's handlers expect.
                ExecuteEvents.Execute<IBeginDragHandler>(_scroll.gameObject, e, (h, b) => h.OnBeginDrag(ExecuteEvents.ValidateEventData<PointerEventData>(b)));
            }
        });
        Add(_trigger, EventTriggerType.Drag, e =>
        {
            if (_scroll != null)
            {
                ExecuteEvents.Execute<IDragHandler>(_scroll.gameObject, e, (h, b) => h.OnDrag(ExecuteEvents.ValidateEventData<PointerEventData>(b)));
            }
        });
        Add(_trigger, EventTriggerType.EndDrag, e =>
        {
            if (_scroll != null)
            {
                ExecuteEvents.Execute<IEndDragHandler>(_scroll.gameObject, e, (h, b) => h.OnEndDrag(ExecuteEvents.ValidateEventData<PointerEventData>(b)));
            }
        });
        Add(_trigger, EventTriggerType.PointerClick, e =>
        {
            // _canClick is asked at click time, not when the button is set up.
            if (!dragged && _canClick())
            {
                _onClick();
            }
        });
    }

    /// <summary>
    /// Entries are appended, not replaced, so each call on the same trigger adds another full set
    /// of handlers.
    /// </summary>
    private static void Add(EventTrigger _trigger, EventTriggerType _type, Action<BaseEventData> _callback)
    {
        var entry = new EventTrigger.Entry
        {
            eventID = _type,
            callback = new EventTrigger.TriggerEvent()
        };
        entry.callback.AddListener(new UnityEngine.Events.UnityAction<BaseEventData>(_callback));
        _trigger.triggers.Add(entry);
    }
}
