/*
 * Relays pointer gestures and optional pinch gestures on the number line as events that carry the
 * injected INumberLine, and uses three flags to decide between them. A pinch takes priority: a
 * drag cannot begin while a pinch is active, and a drag already under way is cancelled on its next
 * move after a pinch begins. Any drag or pinch marks the gesture so that the click that follows is
 * dropped. A new pointer down outside a pinch clears that mark.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace VALROVIA.NumberLine
{
    public class NumberLineInputsTracker : MonoBehaviour, INumberLineInputsTracker, IBeginDragHandler, IEventSystemHandler, IDragHandler, IEndDragHandler, IPointerClickHandler, IPointerDownHandler
    {
        [Inject] private INumberLine numberLine;
        /// <summary>
        /// Optional binding; without it no pinch events are raised and hasBeginPinch stays false,
        /// so pinching never blocks drags or clicks.
        /// </summary>
        [InjectOptional] private IPinchController pinchController;

        /// <summary>
        /// True from an accepted begin-drag until the drag ends or is cancelled; it gates OnDrag
        /// and OnEndDrag.
        /// </summary>
        private bool hasBeginDrag;
        private bool hasBeginPinch;
        /// <summary>
        /// Set by any drag or pinch start so the following click is suppressed; cleared only by a
        /// pointer down that happens while no pinch is active.
        /// </summary>
        private bool cancelClick;

        #region Events
        private event System.Action<INumberLine, IPinchController> onNumberLineBeginPinch;
        /// <summary>
        /// Exposed as a property over the event field, so += and -= go through get and set;
        /// assigning with = replaces every existing handler.
        /// </summary>
        public System.Action<INumberLine, IPinchController> OnNumberLineBeginPinch { get => onNumberLineBeginPinch; set => onNumberLineBeginPinch = value; }

        private event System.Action<INumberLine, IPinchController> onNumberLinePinch;
        public System.Action<INumberLine, IPinchController> OnNumberLinePinch { get => onNumberLinePinch; set => onNumberLinePinch = value; }

        private event System.Action<INumberLine, IPinchController> onNumberLineEndPinch;
        public System.Action<INumberLine, IPinchController> OnNumberLineEndPinch { get => onNumberLineEndPinch; set => onNumberLineEndPinch = value; }

        private event System.Action<INumberLine, PointerEventData> onNumberLinePointerDown;
        public System.Action<INumberLine, PointerEventData> OnNumberLinePointerDown { get => onNumberLinePointerDown; set => onNumberLinePointerDown = value; }

        private event System.Action<INumberLine, PointerEventData> onNumberLineClicked;
        public System.Action<INumberLine, PointerEventData> OnNumberLineClicked { get => onNumberLineClicked; set => onNumberLineClicked = value; }

        private event System.Action<INumberLine, PointerEventData> onNumberLineBeginDrag;
        public System.Action<INumberLine, PointerEventData> OnNumberLineBeginDrag { get => onNumberLineBeginDrag; set => onNumberLineBeginDrag = value; }

        private event System.Action<INumberLine, PointerEventData> onNumberLineDrag;
        public System.Action<INumberLine, PointerEventData> OnNumberLineDrag { get => onNumberLineDrag; set => onNumberLineDrag = value; }

        private event System.Action<INumberLine, PointerEventData> onNumberLineEndDrag;
        public System.Action<INumberLine, PointerEventData> OnNumberLineEndDrag { get => onNumberLineEndDrag; set => onNumberLineEndDrag = value; }

        private event System.Action<INumberLine, PointerEventData> onNumberLineCancelDrag;
        public System.Action<INumberLine, PointerEventData> OnNumberLineCancelDrag { get => onNumberLineCancelDrag; set => onNumberLineCancelDrag = value; }
        #endregion

        private void Awake()
        {
            if (pinchController != null)
            {
                pinchController.OnBeginPinch += OnBeginPinch;
                pinchController.OnPinch += OnPinch;
                pinchController.OnEndPinch += OnEndPinch;
            }
        }

        private void OnBeginPinch(IPinchController _pinchController)
        {
            hasBeginPinch = true;
            cancelClick = true;
            // Setting cancelClick here also suppresses the click for a touch that was already down
            // when the second finger arrived.
            onNumberLineBeginPinch?.Invoke(numberLine, _pinchController);
        }
        private void OnPinch(IPinchController _pinchController)
        {
            onNumberLinePinch?.Invoke(numberLine, _pinchController);
        }
        private void OnEndPinch(IPinchController _pinchController)
        {
            onNumberLineEndPinch?.Invoke(numberLine, _pinchController);
            // Cleared after the handlers run. A drag cancelled during the pinch does not resume
            // afterwards, because only a fresh OnBeginDrag sets hasBeginDrag again.
            hasBeginPinch = false;
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (!hasBeginPinch)
            {
                hasBeginDrag = true;
                onNumberLineBeginDrag?.Invoke(numberLine, eventData);
            }
            // Runs even when a pinch blocked the drag, so the click is dropped either way.
            cancelClick = true;
        }
        public void OnDrag(PointerEventData eventData)
        {
            if (hasBeginDrag)
            {
                // Example: one finger drags, a second finger lands and a pinch begins. This branch
                // raises the cancel event once and clears hasBeginDrag, so the later OnEndDrag
                // raises nothing.
                if (hasBeginPinch)
                {
                    hasBeginDrag = false;
                    onNumberLineCancelDrag?.Invoke(numberLine, eventData);
                }
                else
                {
                    onNumberLineDrag?.Invoke(numberLine, eventData);
                }
            }
        }
        public void OnEndDrag(PointerEventData eventData)
        {
            // Only a drag that began and was not cancelled gets an end event.
            if (hasBeginDrag)
            {
                onNumberLineEndDrag?.Invoke(numberLine, eventData);
            }
            hasBeginDrag = false;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (!cancelClick)
            {
                onNumberLineClicked?.Invoke(numberLine, eventData);
                cancelClick = false;
            }
        }
        public void OnPointerDown(PointerEventData eventData)
        {
            if (!hasBeginPinch)
            {
                cancelClick = false;
                onNumberLinePointerDown?.Invoke(numberLine, eventData);
            }
            else
            {
                // A pointer down during a pinch marks its click to be dropped.
                cancelClick = true;
            }
        }

        private void OnDestroy()
        {
            if (pinchController != null)
            {
                pinchController.OnBeginPinch -= OnBeginPinch;
                pinchController.OnPinch -= OnPinch;
                pinchController.OnEndPinch -= OnEndPinch;
            }
        }
    }
}
