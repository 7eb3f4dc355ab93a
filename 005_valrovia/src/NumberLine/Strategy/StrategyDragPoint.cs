/*
 * Drives the draggable marker that picks a value on the number line. Dragging snaps the pointer's
 * screen position to a number-line point through the snap ruler, moves the marker horizontally
 * onto it, and hides the control UI until the drag ends. Button steps change the current point
 * with a short tween, during which the marker is not interactable. Listeners learn of enablement,
 * of each finished reposition and of validate clicks through the three events.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using VALROVIA.NumberLine.HeadMarks;
using VALROVIA.NumberLine.Strategy.Snap;
using Zenject;

namespace VALROVIA.NumberLine.Strategy
{
    public class StrategyDragPoint : DraggableButton, INumberLineUpdatedRequester
    {
        [Inject]
        private INumberLine numberLine;
        [Inject]
        private INumberLineController numberLineController;

        [SerializeField]
        private SnapRuler snapRuler;
        [SerializeField]
        private StrategyPointFeedback pointFeedback;

        private NumberLinePoint currentPoint;
        /// <summary>
        /// Kept so that NumberLineUpdated can re-snap from the last pointer position while a drag
        /// is in progress.
        /// </summary>
        private PointerEventData lastPointerEventData;

        public event Action<bool> onEnableController;
        public event Action onPositionUpdate;
        public event Action onClickValidate;

        /// <summary>
        /// Set after each reposition by testing the marker's x position against the number line's
        /// screen area.
        /// </summary>
        public bool IsInScreen { get; private set; }

        public NumberLinePoint CurrentPoint { get { return currentPoint; } }


        private void Start()
        {
            onDrag += Drag;
            onDragEnd += DragEnd;
        }

        private void OnDestroy()
        {
            onDrag -= Drag;
            onDragEnd -= DragEnd;
        }

        public void EnableController(bool _enable)
        {
            Interactable = _enable;
            pointFeedback.SetVisible(_enable);
            onEnableController?.Invoke(_enable);
        }

        public void Drag(PointerEventData eventData)
        {
            lastPointerEventData = eventData;
            SetCurrentPoint(snapRuler.GetSnapValue(numberLine, eventData.pointerCurrentRaycast.screenPosition));
            RefreshPosition();
            ShowControlUI(false);
        }

        private void DragEnd(PointerEventData eventData)
        {
            ShowControlUI(true);
        }

        public void ShowControlUI(bool _showControlUI)
        {
            pointFeedback.ShowControlUI(_showControlUI);
        }

        public void HideValue(bool hide)
        {
            pointFeedback.HideValue(hide);
        }

        public void SetNumberLinePoint(NumberLinePoint _point)
        {
            if (currentPoint == _point)
            {
                return;
            }

            SetCurrentPoint(_point);
            RefreshPosition();
        }

        public void CurrentPointAddNumber(double num)
        {
            if (!Interactable || currentPoint == null)
            {
                return;
            }

            currentPoint.AddNumber(num);

            RefreshPosition(true);
        }

        private void SetCurrentPoint(NumberLinePoint _point)
        {
            currentPoint = _point;

            if (currentPoint != null)
            {
                // BornPoint receives the point by reference and can replace it, so currentPoint is
                // read back afterwards.
                NumberLineUtils.BornPoint(numberLineController, ref currentPoint);
            }
        }

        private void RefreshPosition(bool animate = false)
        {
            if (currentPoint == null)
            {
                return;
            }

            // Only x comes from the number line; y and z keep the marker's current placement.
            var endPoint = new Vector3(numberLine.GetPointPosition(currentPoint).x, transform.position.y, transform.position.z);

            if (animate)
            {
                // Disabling interaction during the 0.08 s tween makes CurrentPointAddNumber and
                // NumberLineUpdated ignore calls until PositionRefreshed re-enables it.
                Interactable = false;
                transform.DOMove(endPoint, 0.08f).OnComplete(PositionRefreshed);
                return;
            }

            transform.position = endPoint;
            PositionRefreshed();
        }

        private void PositionRefreshed()
        {
            // This also runs after instant moves, so every reposition ends with the marker
            // interactable.
            Interactable = true;
            pointFeedback.DisplayValue(currentPoint.DecimalValue.ToString());
            IsInScreen = numberLine.IsInScreenArea(transform.position.x);
            onPositionUpdate?.Invoke();
        }

        public void NumberLineUpdated(INumberLine _numberline)
        {
            // Skips while the marker is disabled or mid-animation.
            if (!Interactable)
            {
                return;
            }

            if (IsDragging)
            {
                // The line has moved under a held pointer, so the point is re-snapped from the
                // stored pointer position.
                SetCurrentPoint(snapRuler.GetSnapValue(numberLine, lastPointerEventData.pointerCurrentRaycast.screenPosition));
            }

            RefreshPosition();
        }

        public void OnClickValidate()
        {
            onClickValidate?.Invoke();
            // Cleared only after the listeners run, so they can still read CurrentPoint.
            currentPoint = null;
        }

        public void SetValidateButtonMode(StrategyMode mode)
        {
            pointFeedback.SetValidateButtonActive(mode == StrategyMode.Target);
        }
    }
}
