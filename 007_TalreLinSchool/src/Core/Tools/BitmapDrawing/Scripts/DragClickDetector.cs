/*
 * Turns the event system's click and drag callbacks on a UI element into four UnityEvents that
 * carry only the screen position, so listeners never handle PointerEventData.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace TalreLin.School.Core.Tools.BitmapDrawing.Scripts
{
    public class DragClickDetector : MonoBehaviour, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public DragClickDetectorEvent BeginDrag = new DragClickDetectorEvent();
        public DragClickDetectorEvent Drag = new DragClickDetectorEvent();
        public DragClickDetectorEvent EndDrag = new DragClickDetectorEvent();
        public DragClickDetectorEvent Click = new DragClickDetectorEvent();

        public void OnBeginDrag(PointerEventData eventData)
        {
            // Marking the pointer as not eligible for click keeps a drag from also firing
            // OnPointerClick on release, so a stroke is never reported as a click as well.
            eventData.eligibleForClick = false;
            BeginDrag.Invoke(eventData.position);
        }

        public void OnDrag(PointerEventData eventData)
        {
            Drag.Invoke(eventData.position);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            EndDrag.Invoke(eventData.position);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            Click.Invoke(eventData.position);
        }
    }
}
