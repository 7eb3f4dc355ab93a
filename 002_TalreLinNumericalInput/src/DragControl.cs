/*
 * Moves a UI element with the pointer and keeps it inside a rectangle taken from the canvas
 * camera's viewport. Start must run first to fetch the camera and bound. Begin-drag records the
 * grab offset, each drag step repositions and clamps the element, and end-drag clears the flag.
 * Each phase raises its event after updating state.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

namespace TalreLin.NumericalInput {

    [RequireComponent (typeof (Image))]
    public class DragControl : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
    {
        public bool IsDragging { get; private set; }
        private RectTransform rectTransform;
        private Vector3 dragOffset;
        private Vector3 worldOffset;

        private Camera targetCamera;
        
        
        public event Action<PointerEventData> onDragBegin;
        public event Action<PointerEventData> onDrag;
        public event Action<PointerEventData> onDragEnd;
        
        private void Start()
        {
            rectTransform = GetComponent<RectTransform>();
            targetCamera = GetComponent<Image>().canvas.worldCamera;

            // The top-right viewport corner in world space gives a symmetric clamp bound; for
            // example, a corner at (8, 4.5) limits x to [-8, 8].
            worldOffset = targetCamera.ViewportToWorldPoint(new Vector3(1f, 1f, 0));
        }
        
        public void ActiveDrag(bool active)
        {
            // The event system skips disabled behaviours, so this turns the drag callbacks on and
            // off.
            enabled = active;
        }
        
        public void OnBeginDrag(PointerEventData eventData)
        {
            IsDragging = true;
            // Storing the pointer-to-pivot offset keeps the element from jumping to put its pivot
            // under the pointer.
            dragOffset = (targetCamera.ScreenToWorldPoint(eventData.position) - transform.position);
            onDragBegin?.Invoke(eventData);
        }
        
        public void OnDrag(PointerEventData eventData)
        {
            var perspectivePointPosition = (targetCamera.ScreenToWorldPoint(eventData.position) -
                                            dragOffset);

            perspectivePointPosition = new Vector3(Mathf.Clamp(perspectivePointPosition.x, -worldOffset.x, worldOffset.x),
                                                   Mathf.Clamp(perspectivePointPosition.y, -worldOffset.y, worldOffset.y));
            
            // Keeps the current z so that dragging never changes the element's depth.
            transform.position = new Vector3(perspectivePointPosition.x, perspectivePointPosition.y, transform.position.z);
            onDrag?.Invoke(eventData);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            IsDragging = false;
            onDragEnd?.Invoke(eventData);
        }
    }
}
