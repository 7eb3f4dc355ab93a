/*
 * Quick-time prompt answered by dragging. On the first Launch it registers begin, drag and end
 * handlers on a serialized EventTrigger. Each handler converts the pointer's screen position to a
 * world point on the z = 0 plane and passes it on through its own event. While a drag is in
 * progress, Update keeps resetting the timer and the alpha, so the prompt cannot time out
 * mid-drag, and ending the drag counts as a success.
 */
using System;
using valrovia.ViewSystem;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TalreLin.School.Utilities.QuickTimeButton
{
    public class QuickTimeButtonDrag : QuickTimeButtonCanvas
    {
        [SerializeField]
        private EventTrigger eventTriggers;

        [SerializeField]
        private Vector3 dragWorldPosition;
        public Vector3 DragWorldPosition { get{ return dragWorldPosition; } }

        private bool isDragging;
        private bool triggersAdded;

        public event Action<Vector3> OnDragStartEvent;
        public event Action<Vector3> OnDragEvent;
        public event Action<Vector3> OnDragEndEvent;

        public override void Launch()
        {
            base.Launch();

            // Trigger entries are added on the first Launch only, so each handler runs once per event.
            if (triggersAdded)
                return;
            AddEventTriggerListener(EventTriggerType.BeginDrag, OnDragStart);
            AddEventTriggerListener(EventTriggerType.Drag, OnDrag);
            AddEventTriggerListener(EventTriggerType.EndDrag, OnDragEnd);
            triggersAdded = true;
        }

        private void OnDragStart(BaseEventData data)
        {
            isDragging = true;

            dragWorldPosition = GetWorldPosition(data);

            if(OnDragStartEvent != null)
                OnDragStartEvent(dragWorldPosition);
        }

        private void OnDrag(BaseEventData data)
        {
            dragWorldPosition = GetWorldPosition(data);

            if (OnDragEvent != null)
                OnDragEvent(dragWorldPosition);
        }

        private void OnDragEnd(BaseEventData data)
        {
            dragWorldPosition = GetWorldPosition(data);

            if (OnDragEndEvent != null)
                OnDragEndEvent(dragWorldPosition);

            // OnDragEndEvent listeners get the final position before the success events fire; the
            // position is cleared only afterwards.
            Success();

            dragWorldPosition = Vector3.zero;
            isDragging = false;
        }

        /// <summary>
        /// Assumes the event data is PointerEventData and that a camera is tagged MainCamera; the z
        /// component is zeroed after conversion.
        /// </summary>
        private Vector3 GetWorldPosition(BaseEventData data)
        {
            PointerEventData ped = data as PointerEventData;

            dragWorldPosition = Camera.main.ScreenToWorldPoint(ped.position);
            dragWorldPosition.z = 0;

            return dragWorldPosition;
        }

        private void Update()
        {
            if(isDragging)
            {
                //Reset timer
                elapsed = 0f;
                canvasGroup.alpha = 1f;
            }
        }

        private void AddEventTriggerListener(EventTriggerType eventType, Action<BaseEventData> callback)
        {
            var entry = new EventTrigger.Entry
            {
                eventID = eventType,
                callback = new EventTrigger.TriggerEvent()
            };

            entry.callback.AddListener(new UnityEngine.Events.UnityAction<BaseEventData>(callback.Invoke));
            eventTriggers.triggers.Add(entry);
        }
    }
}
