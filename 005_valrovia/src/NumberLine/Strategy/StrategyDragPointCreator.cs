/*
 * Provides a draggable handle that sits on the strategy's last point and starts a new jump from
 * there. A drag switches the strategy to Jump mode, asks the creator manager to add a point,
 * streams pointer positions to it for snapping, and ends the snap on release. Whenever the
 * strategy changes, the handle moves onto the new last point and is interactable only when such a
 * point exists.
 */
using System.Linq;
using UnityEngine;
using Zenject;
using UnityEngine.EventSystems;

namespace VALROVIA.NumberLine.Strategy
{
    public class StrategyDragPointCreator : DraggableButton, INumberLineUpdatedRequester
    {
        [Inject]
        private ICancelableManager cancelableManager;
        [Inject]
        private INumberLine numberLine;
        [Inject]
        private StrategyManager strategyManager;
        [Inject]
        private StrategyCreatorManager creatorManager;

        [SerializeField]
        private NumberLinePoint originPoint = null;

        private bool isEnabled = false;

        private void Start()
        {
            onDragBegin += DragBegin;
            onDrag += Dragging;
            onDragEnd += DragEnd;
            // Every subscription made here is removed in OnDestroy.
            cancelableManager.onCancel += OnCancelLastAction;
            strategyManager.onStrategyUpdated += OnCurrentStrategyUpdated;
        }

        private void OnDestroy()
        {
            onDragBegin -= DragBegin;
            onDrag -= Dragging;
            onDragEnd -= DragEnd;
            cancelableManager.onCancel -= OnCancelLastAction;
            strategyManager.onStrategyUpdated -= OnCurrentStrategyUpdated;
        }

        private void DragBegin(PointerEventData eventData)
        {
            strategyManager.SetStrategyMode(StrategyMode.Jump);
            creatorManager.AddNewPoint();
        }

        private void Dragging(PointerEventData eventData)
        {
            creatorManager.SetSnapPoint(eventData);
        }

        private void DragEnd(PointerEventData eventData)
        {
            creatorManager.SnapEnd();
        }

        public override void Cancel()
        {
            OnCancelLastAction();
            RefreshPosition();
        }

        public void NumberLineUpdated(INumberLine _numberline)
        {
            RefreshPosition();
        }

        private void OnCurrentStrategyUpdated(StrategyData _strategy)
        {
            // An empty strategy leaves no origin, which disables the handle.
            originPoint = _strategy.Points.Count < 1 ? null : _strategy.Points.Last();

            isEnabled = originPoint != null;

            Interactable = isEnabled;

            RefreshPosition();
        }

        private void RefreshPosition()
        {
            // With no origin, the handle stays where it was.
            if (originPoint != null)
            {
                transform.position = numberLine.GetPointPosition(originPoint);
            }
        }

        private void OnCancelLastAction()
        {
            // Restores interaction after a cancel, but only while the handle has an origin point.
            if (isEnabled)
            {
                Interactable = originPoint != null;
            }
        }
    }
}
