/*
 * Makes a UI Image draggable in world space through the event system's drag callbacks, raising its
 * own begin, drag and end events after each one. On drag begin it stores the offset between the
 * pointer's world point and the object, so the object keeps that offset instead of jumping to the
 * pointer. Moves change only x and y, and z is kept. ActiveDrag turns dragging on or off by
 * switching the image's raycast target, which decides whether pointer events reach it at all.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace VALROVIA.NumericalInputTemporary
{
    [Obsolete("Do not use this input")]
    [RequireComponent(typeof(Image))]
    public class DragControl : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
    {
        [SerializeField] private bool canDrag = true;
        
        private bool isDragging = false;
        private Vector3 dragOffset;
        private Image image;

        public bool IsDragging => isDragging;

        public event Action<PointerEventData> onDragBegin;
        public event Action<PointerEventData> onDrag;
        public event Action<PointerEventData> onDragEnd;

        private void Awake()
        {
            image = GetComponent<Image>();
            ActiveDrag(canDrag);
        }

        public void ActiveDrag(bool active)
        {
            canDrag = active;
            image.raycastTarget = canDrag;
        }
        
        public void OnBeginDrag(PointerEventData eventData)
        {
            isDragging = true;
            dragOffset = Camera.main.ScreenToWorldPoint(eventData.position) - transform.position;
            if(onDragBegin != null) onDragBegin.Invoke(eventData);
        }

        public void OnDrag(PointerEventData eventData)
        {
            Vector3 dragPos = Camera.main.ScreenToWorldPoint(eventData.position) - dragOffset;
            transform.position = new Vector3(dragPos.x, dragPos.y, transform.position.z);
            if(onDrag != null) onDrag.Invoke(eventData);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            isDragging = false;
            if(onDragEnd != null) onDragEnd.Invoke(eventData);
        }
    }
}
