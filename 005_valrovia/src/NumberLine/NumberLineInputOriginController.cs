/*
 * Turns drag gestures on the number line into moves of its origin position, with optional eased
 * inertia after release. Handlers subscribe to the injected inputs tracker in Awake and
 * unsubscribe in OnDestroy. The first drag event records the origin and the world-space start
 * point. Each later event sets the origin to that starting origin plus the horizontal world offset
 * and keeps the last per-event change as the inertia amount. Releasing starts an inertia
 * coroutine, and a pointer down, a cancel or any pinch event stops it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using VALROVIA.Algebra;
using Zenject;

namespace VALROVIA.NumberLine{
    public class NumberLineInputOriginController : MonoBehaviour{
        [Inject]
        private INumberLineInputsTracker inputsTracker;
        [Inject]
        private INumberLineController numberLineController;
        /// <summary>
        /// When set, dragging and new inertia are ignored, but pointer down, cancel and pinch still
        /// stop running inertia.
        /// </summary>
        public bool isLocked;        
        
        private double originStartValue;
        private Vector3 startDragPosition = Vector3.zero;
        private Vector3 currentDragPosition = Vector3.zero;

        private double deltaIntertia;
        public bool inertiaEnabled = true;
        private bool dragInitialized;

         void Awake(){
            inputsTracker.OnNumberLinePointerDown += OnPointerDown;
            inputsTracker.OnNumberLineDrag += OnNumberLineDrag;
            inputsTracker.OnNumberLineEndDrag += OnNumberLineEndDrag;
            inputsTracker.OnNumberLineCancelDrag += OnNumberLineCancelDrag;
            inputsTracker.OnNumberLinePinch += OnNumberLinePinch;
            // Begin, ongoing and end pinch events share one handler, which stops inertia and
            // forces the next drag to reinitialize.
            inputsTracker.OnNumberLineBeginPinch += OnNumberLinePinch;
            inputsTracker.OnNumberLineEndPinch += OnNumberLinePinch;
        }

        void OnDestroy(){
            if (inputsTracker != null){
                inputsTracker.OnNumberLinePointerDown -= OnPointerDown;
                inputsTracker.OnNumberLineDrag -= OnNumberLineDrag;
                inputsTracker.OnNumberLineEndDrag -= OnNumberLineEndDrag;
                inputsTracker.OnNumberLineCancelDrag -= OnNumberLineCancelDrag;
                inputsTracker.OnNumberLinePinch -= OnNumberLinePinch;
                inputsTracker.OnNumberLineBeginPinch -= OnNumberLinePinch;
                inputsTracker.OnNumberLineEndPinch -= OnNumberLinePinch;
            }
        }

        void InitializeDrag(PointerEventData eventData){
            dragInitialized = true;
            originStartValue = numberLineController.OriginPosition;
            startDragPosition = Camera.main.ScreenToWorldPoint(eventData.pointerCurrentRaycast.screenPosition);
            deltaIntertia = 0;
        }

        void OnNumberLineDrag(INumberLine _numberline, PointerEventData eventData){
             if (!isLocked){
                // dragInitialized is cleared on end, cancel and pinch, so each new gesture
                // captures a fresh start point and origin.
                if (!dragInitialized){
                    InitializeDrag(eventData);
                }
        
                currentDragPosition = Camera.main.ScreenToWorldPoint(eventData.pointerCurrentRaycast.screenPosition);
                double deltaX = (currentDragPosition - startDragPosition).x;
                double newValue = originStartValue + deltaX;
                // This measures the change since the previous event and is computed before the
                // origin is updated. Example: origin 2.0 moving to 2.3 stores 0.3.
                deltaIntertia = (newValue - numberLineController.OriginPosition);
                numberLineController.SetOriginPosition(newValue);
            }
        }

        void OnNumberLineEndDrag(INumberLine _numberline, PointerEventData eventData){
            if (!isLocked){
                // CALCULATE INTERTIA
                if (inertiaEnabled){
                    // The coast distance is ten times the last change, and the duration is half
                    // its size with a 0.5 s minimum. A change of 0.3 gives 3 units over 0.5 s, and
                    // a change of 2 gives 20 units over 1 s.
                    StartCoroutine(Initertia(deltaIntertia * 10, Mathf.Max(0.5f, (float)System.Math.Abs(deltaIntertia) * 0.5f)));
                }
            }
            // This is reset even while locked, so a drag that ends during the lock does not carry
            // its old start point into the next drag.
            dragInitialized = false;
        }

        void OnNumberLineCancelDrag(INumberLine _numberline, PointerEventData eventData){
            StopAllCoroutines();
            dragInitialized = false;
        }

        void OnNumberLinePinch(INumberLine _numberline, IPinchController _pinchController){
            StopAllCoroutines();
            dragInitialized = false;
        }

        void OnPointerDown(INumberLine _numberline, PointerEventData eventData){
            // Touching the line halts any inertia so the user takes control immediately.
            StopAllCoroutines();
        }

        /// <summary>
        /// The target is fixed from the origin at the moment inertia starts. SetOriginPosition is
        /// passed as the setter for the OutCubic-eased Lerp.
        /// </summary>
        IEnumerator Initertia(double _x, float _t){
            double originValue = numberLineController.OriginPosition;
            yield return NumberLineAnimationUtils.Lerp(
                originValue, 
                originValue + _x, 
                _t, 
                VALROVIA.Core.Math.Ease.OutCubic, 
                numberLineController.SetOriginPosition);
        }
    }
}
