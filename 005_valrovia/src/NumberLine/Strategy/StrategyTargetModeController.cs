/*
 * Drives the two target pointers and the line between them while the strategy is in Target mode.
 * Entering the mode places pointer0 at the manager's first point and lets pointer1 follow the drag
 * point. A click validation on the drag point then fixes pointer1 and sends both points to the
 * strategy manager. When the pointers are interactable, dragging one makes it the start point, and
 * the next validation marks the other as the end point. Reset drops drag point handlers and leaves
 * the cancelable manager; Cancel falls back to Jump mode when no target points exist.
 */
namespace VALROVIA.NumberLine.Strategy
{
    using Zenject;
    using System.Linq;
    using UnityEngine;
    using System;
    using UnityEngine.EventSystems;
    using DG.Tweening;

    public class StrategyTargetModeController : Cancelable, INumberLineUpdatedRequester
    {
        [Inject]
        INumberLine numberLine;
        [Inject]
        StrategyManager strategyManager;

        [SerializeField]
        StrategyDragPoint dragPoint;
        [SerializeField]
        StrategyTargetPointer pointer0;
        [SerializeField]
        StrategyTargetPointer pointer1;
        [SerializeField]
        LineRenderer line;

        StrategyTargetPointer startTargetPointer;

        public event System.Action<NumberLinePoint> onTargetPointDragBegin;
        public event System.Action<PointerEventData> onTargetPointDrag;
        public event System.Action<PointerEventData> onTargetPointDragEnd;

        /// <summary>
        /// Set when a pointer is selected and cleared on drag end; the drag events are raised only
        /// while it is set.
        /// </summary>
        bool isDragging;

        /// <summary>
        /// Mirrors what Show last applied, so a repeated call with the same value does nothing.
        /// </summary>
        bool isShown;

        void Start()
        {

        }

        /// <summary>
        /// Runs Reset after unsubscribing so the drag point keeps no handlers from this object once
        /// it is destroyed.
        /// </summary>
        void OnDestroy()
        {
            strategyManager.onStrategyModeChange -= StrategyModeChange;
            strategyManager.onStrategyUpdated -= OnCurrentStrategyUpdated;
            pointer0.onSelected -= TargetPointSelected;
            pointer1.onSelected -= TargetPointSelected;
            Reset();
        }

        /// <summary>
        /// Accepts a start pointer only when none is active. It then registers as cancelable, tells
        /// the manager the start point, and waits for the drag point's click validation.
        /// </summary>
        void TargetPointSelected(StrategyTargetPointer pointer)
        {
            if (startTargetPointer != null || startTargetPointer == pointer) return;

            cancelableManager.AddCancelable(this);
            isDragging = true;
            startTargetPointer = pointer;

            strategyManager.SetTargetStartPoint(startTargetPointer.CurrentPoint);

            dragPoint.onClickValidate += DragPointValidateSetTargetStartEndPoint;

            onTargetPointDragBegin?.Invoke(startTargetPointer.CurrentPoint);
        }

        void PointerDrag(PointerEventData eventData)
        {
            if (isDragging)
            {
                onTargetPointDrag?.Invoke(eventData);
            }
        }

        void PointerDragEnd(PointerEventData eventData)
        {
            if (isDragging)
            {
                onTargetPointDragEnd?.Invoke(eventData);
                isDragging = false;
            }
        }

        /// <summary>
        /// Acts only when visibility would change: entering Target mode shows and runs Init,
        /// leaving it hides and runs Reset.
        /// </summary>
        void StrategyModeChange(StrategyMode mode)
        {
            bool show = mode == StrategyMode.Target;
            if (isShown == show) return;

            Show(show);
            if (isShown)
            {
                Init();
            }
            else
            {
                Reset();
            }
        }

        /// <summary>
        /// Pointers become draggable only while shown, with no null among the target mode points
        /// and fewer than two strategy points. Show here can change visibility without running
        /// Init.
        /// </summary>
        void OnCurrentStrategyUpdated(StrategyData strategy)
        {
            Show(strategy.mode == StrategyMode.Target);
            bool shouldInteractable = isShown && !strategy.TargetModePoints.Contains(null) && strategy.Points.Count < 2;
            pointer0.SetInteractable(shouldInteractable);
            pointer1.SetInteractable(shouldInteractable);
        }

        /// <summary>
        /// Hiding through StrategyTargetPointer.Show also clears each pointer's current point.
        /// </summary>
        void Show(bool show)
        {
            if (isShown == show) return;
            isShown = show;

            pointer0.Show(isShown);
            pointer1.Show(isShown);
            line.enabled = isShown;
        }

        /// <summary>
        /// Pointers start non-interactable; pointer1 has no point, so RefreshPosition makes it
        /// follow the drag point until a click validation fixes it.
        /// </summary>
        void Init()
        {
            cancelableManager.AddCancelable(this);
            pointer0.SetInteractable(false);
            pointer1.SetInteractable(false);
            pointer0.SetCurrentPoint(strategyManager.FirstPoint);
            pointer1.SetCurrentPoint(null);
            dragPoint.onPositionUpdate += RefreshPosition;
            dragPoint.onClickValidate += DragPointValidateSetTargetPoint;
            RefreshPosition();
        }

        /// <summary>
        /// Pointers move only along x with y set to 0, while the line keeps each end's y and sits
        /// at z -1.
        /// </summary>
        void RefreshPosition()
        {
            if (!isShown) return;

            var p0 = numberLine.GetPointPosition(pointer0.CurrentPoint);
            var p1 = pointer1.CurrentPoint == null ? dragPoint.transform.position : numberLine.GetPointPosition(pointer1.CurrentPoint);

            pointer0.transform.position = new Vector3(p0.x, 0);
            pointer1.transform.position = new Vector3(p1.x, 0);
            line.SetPositions(new Vector3[] {
                new Vector3(p0.x, p0.y, -1),
                new Vector3(p1.x, p1.y, -1)
            });
        }

        /// <summary>
        /// Reset removes the position handler, so later drag point moves no longer move pointer1.
        /// </summary>
        void DragPointValidateSetTargetPoint()
        {
            pointer1.SetCurrentPoint(dragPoint.CurrentPoint);
            strategyManager.SetTargetPoints(pointer0.CurrentPoint, pointer1.CurrentPoint);
            Reset();
        }

        /// <summary>
        /// Marks the pointer that was not dragged as the end point.
        /// </summary>
        void DragPointValidateSetTargetStartEndPoint()
        {
            var otherpointer = pointer0 == startTargetPointer ? pointer1 : pointer0;
            otherpointer.SetAsEndPoint();
            Reset();
        }

        /// <summary>
        /// Removing an event handler that is not subscribed has no effect, so Reset can run any
        /// number of times.
        /// </summary>
        public void Reset()
        {
            startTargetPointer = null;

            dragPoint.onPositionUpdate -= RefreshPosition;
            dragPoint.onClickValidate -= DragPointValidateSetTargetPoint;
            dragPoint.onClickValidate -= DragPointValidateSetTargetStartEndPoint;

            cancelableManager.RemoveCancelable(this);
        }

        public void NumberLineUpdated(INumberLine _numberline)
        {
            RefreshPosition();
        }

        /// <summary>
        /// If the manager has no target points yet, cancelling leaves Target mode for Jump and
        /// hides the pointers.
        /// </summary>
        public override void Cancel()
        {
            if (!strategyManager.HasTargetPoints())
            {
                strategyManager.SetStrategyMode(StrategyMode.Jump);
                Show(false);
            }
            Reset();
        }

        /// <summary>
        /// Returns the two pointer x positions in ascending order, whichever pointer holds the
        /// lower one.
        /// </summary>
        public float[] GetXPosList()
        {
            var list = new float[] {
                pointer0.transform.position.x,
                pointer1.transform.position.x,
            };
            Array.Sort(list);
            return list;
        }
    }
}
