/*
 * Forwards Unity drag and click callbacks to C# events, gated by an interactable flag that also
 * sets the Image's raycast target. IsDragging is true between an accepted begin and end, so drag
 * and end events fire only for a drag that began while interactable, and clicks are dropped during
 * a drag. Awake must run before the setter can sync the Image.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace VALROVIA.NumberLine
{
    [RequireComponent(typeof(Image))]
    public class DraggableButton : Cancelable, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerClickHandler
    {
        [SerializeField]
        private bool interactable = true;

        private Image image;

        public event Action<PointerEventData> onClick;
        public event Action<PointerEventData> onDragBegin;
        public event Action<PointerEventData> onDrag;
        public event Action<PointerEventData> onDragEnd;
        public event Action<bool> onInteractableChange;

        public bool Interactable {
            get {
                return interactable;
            }
            set  {
                interactable = value;

                // Before Awake image is null, so only the flag is stored; Awake then copies it to
                // raycastTarget.
                if(image != null )
                    image.raycastTarget = interactable;

                if (onInteractableChange != null)
                    onInteractableChange(value);
            }
        }

        protected bool IsDragging { get; private set; }

        protected virtual void Awake()
        {
            image = GetComponent<Image>();
            image.raycastTarget = interactable;
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (!Interactable) return;

            IsDragging = true;

            if (onDragBegin != null)
                onDragBegin(eventData);
        }

        public void OnDrag(PointerEventData eventData)
        {
            // A drag begun while not interactable never set IsDragging, so its later OnDrag calls
            // are dropped.
            if (!Interactable || !IsDragging) return;

                if (onDrag != null)
                onDrag(eventData);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (!Interactable || !IsDragging) return;

            IsDragging = false;

            if (onDragEnd != null)
                onDragEnd(eventData);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (!Interactable || IsDragging) return;

            if (onClick != null)
                onClick(eventData);
        }

        /// <summary>
        /// The override has an empty body, so cancelling does nothing here.
        /// </summary>
        public override void Cancel()
        {
        }
    }
}
