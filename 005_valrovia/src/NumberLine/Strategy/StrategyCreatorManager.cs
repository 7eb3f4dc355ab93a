/*
 * Drives the creation of the next strategy point. The strategy's last point acts as the origin.
 * With no origin, the drag point snaps straight to a ruler value. With an origin, a snap context
 * chosen by the pointer's absolute world y produces a SnapDragResult, which places the drag point
 * and the spline and sets their colour. On validation the point is added directly for the first
 * point or in Sandbox mode; in Quiz mode the keyboard validator opens and the point is added only
 * when the typed answer is reported correct. While a point is in progress this object is
 * registered with the cancelable manager, and both Cancel and a successful creation run Reset to
 * detach the drag and keyboard handlers.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using VALROVIA.NumberLine.HeadMarks;
using VALROVIA.NumberLine.Strategy.Snap;
using Zenject;

namespace VALROVIA.NumberLine.Strategy
{
    public class StrategyCreatorManager : Cancelable, INumberLineUpdatedRequester
    {
        [Inject]
        private NumberLineManager numberLineManager;
        [Inject]
        private ICancelableManager cancelableManager;
        [Inject]
        private INumberLine numberLine;
        [Inject]
        private StrategyManager strategyManager;

        [SerializeField]
        private SnapDistanceDragCreatorManager snapDragCreatorManager;
        [SerializeField]
        private StrategyCreatorCurrentPointView currentPointView;
        [SerializeField]
        private NumberKeyboardValidator keyboardValidator;
        [SerializeField]
        private SnapRuler currentSnapRuler;
        [SerializeField]
        private SnapDragResult snapDragResult;

        [SerializeField]
        private StrategyDragPointSplineController splineController;
        [SerializeField]
        private StrategyDragPoint dragPoint;
        /// <summary>
        /// True from AddNewPoint until Reset. While it is true, RefreshPosition follows the drag
        /// point instead of the origin.
        /// </summary>
        private bool isDragPointEnabled;

        [SerializeField]
        private Color colorCancel;

        [SerializeField]
        private List<SnapDragResultModifier> snapDragResultModifiers = new List<SnapDragResultModifier>();

        /// <summary>
        /// The snap context that is currently selected. HandleSelection unselects the previous one
        /// before it selects a new one.
        /// </summary>
        private SnapContextDragCreator<float> currentSnapCreator;

        /// <summary>
        /// The last point of the current strategy, or null when the strategy is empty. Only
        /// OnCurrentStrategyUpdated sets it.
        /// </summary>
        private NumberLinePoint originPoint;

        private StrategyMode strategyMode;

        /// <summary>
        /// The world position of the latest pointer, with z set to 0. Its absolute y picks the snap
        /// context in SnapEnd and DragPointDragEnd, using the value from the most recent snap.
        /// </summary>
        private Vector3 snapPosition;

        public event Action<bool> onShowGraduationValue;
        public event Action<NumberLinePoint> onPointCreate;
        public event Action onCancel;

        public NumberLinePoint SnapTargetPoint
        {
            get
            {
                // Falls back to the origin when nothing is snapped, for example after
                // ResetSnapDragResult.
                if (snapDragResult.snapedPoint == null) return originPoint;

                return snapDragResult.snapedPoint;
            }
        }

        private void Start()
        {
            strategyManager.onStrategyUpdated += OnCurrentStrategyUpdated;
            // The onDrag and onDragEnd handlers are not attached here; SnapEnd attaches them once
            // a snap has settled.
            dragPoint.onPositionUpdate += DragPointPositionUpdate;
            dragPoint.onClickValidate += ValidatePoint;
        }

        private void OnDestroy()
        {
            strategyManager.onStrategyUpdated -= OnCurrentStrategyUpdated;
            ResetKeyboard();
            dragPoint.onPositionUpdate -= DragPointPositionUpdate;
            // The drag handlers may never have been attached; in C#, removing a delegate that
            // isn't subscribed does nothing.
            dragPoint.onDrag -= SetSnapPoint;
            dragPoint.onDragEnd -= DragPointDragEnd;
            dragPoint.onClickValidate -= ValidatePoint;
        }

        public bool AddNewPoint(PointerEventData eventData)
        {
            snapPosition = Camera.main.ScreenToWorldPoint(eventData.pointerCurrentRaycast.screenPosition);
            snapPosition.z = 0;
            // Uses the absolute world y of the click, so clicks the same distance above or below
            // zero pick the same snap context.
            float abs = Mathf.Abs(snapPosition.y);

            if (snapDragCreatorManager.GetSnapContextDragCreator(abs) == null)
            {
                // The drag point is left untouched, although snapPosition has already been
                // overwritten.
                return false;
            }

            AddNewPoint();
            return true;
        }

        public void AddNewPoint()
        {
            isDragPointEnabled = true;
            dragPoint.EnableController(true);
            // The control UI appears at once only for the first point; for later points SnapEnd
            // shows it once the snap settles.
            dragPoint.ShowControlUI(originPoint == null);
            dragPoint.SetValidateButtonMode(strategyMode);

            if (originPoint == null)
            {
                dragPoint.HideValue(false);
            }
            else
            {
                snapDragCreatorManager.Initialize(numberLine, originPoint);
                // In Jump mode the drag point's value is hidden, and in Target mode the spline's
                // value is hidden.
                dragPoint.HideValue(strategyMode == StrategyMode.Jump);
                splineController.HideValue(strategyMode == StrategyMode.Target);
            }

            // Graduation values stay visible for the first point and in Target mode; they are
            // hidden only in Jump mode with an origin.
            onShowGraduationValue?.Invoke(originPoint == null || strategyMode == StrategyMode.Target);

            // Registering here lets the cancelable manager reach Cancel; Reset removes the
            // registration.
            cancelableManager.AddCancelable(this);
        }

        public void SetSnapPoint(PointerEventData eventData)
        {
            Vector2 screenPos = eventData.pointerCurrentRaycast.screenPosition;
            SetSnapPoint(screenPos);
        }

        public void SetSnapPoint(Vector2 screenPos, bool ignoreDistance = false)
        {
            if (originPoint == null)
            {
                // With no origin the point snaps straight to the ruler, without a spline,
                // modifiers or snap-context selection.
                dragPoint.SetNumberLinePoint(currentSnapRuler.GetSnapValue(numberLine, screenPos));
            }
            else
            {
                snapPosition = Camera.main.ScreenToWorldPoint(screenPos);
                snapPosition.z = 0;
                // Clearing first means a pointer outside every snap context leaves a null snapped
                // point and the cancel colour.
                ResetSnapDragResult();
                // With ignoreDistance set, distance 0 is used whatever the pointer's height.
                float abs = ignoreDistance ? 0:Mathf.Abs(snapPosition.y);
                SnapContextDragCreator<float> snapDistanceDragCreator = snapDragCreatorManager.GetSnapContextDragCreator(abs);

                if (snapDistanceDragCreator != null)
                {
                    snapDragResult = snapDistanceDragCreator.GetSnapDragResult(numberLine, screenPos);
                }

                // This can be null when no context matched.
                dragPoint.SetNumberLinePoint(snapDragResult.snapedPoint);

                // A null context unselects the current one.
                HandleSelection(snapDistanceDragCreator);
                RefreshFeedbacks(snapDragResult);
            }
        }

        private void RefreshFeedbacks(SnapDragResult _snapDragResult)
        {
            // Enabled modifiers run in list order, and each one may change the result before it
            // reaches the spline.
            for (int i = 0; i < snapDragResultModifiers.Count; i++)
            {
                if (snapDragResultModifiers[i].ModifierEnabled)
                {
                    snapDragResultModifiers[i].ModifyData(ref _snapDragResult);
                }
            }

            splineController.SetPoint(_snapDragResult, snapPosition);
            splineController.SetColor(_snapDragResult.splineColor);
        }

        public void SnapEnd()
        {
            if (originPoint == null)
            {
                return;
            }

            // Cancels the new point if the last snapped height lies outside every snap context.
            float abs = Mathf.Abs(snapPosition.y);
            if (snapDragCreatorManager.GetSnapContextDragCreator(abs) != null)
            {
                dragPoint.ShowControlUI(true);
                // Reset detaches these handlers.
                dragPoint.onDrag += SetSnapPoint;
                dragPoint.onDragEnd += DragPointDragEnd;
            }
            else
            {
                Cancel();
            }
        }

        private void DragPointDragEnd(PointerEventData eventData)
        {
            float abs = Mathf.Abs(snapPosition.y);

            // Ending a drag outside every snap context cancels the point in progress.
            if (snapDragCreatorManager.GetSnapContextDragCreator(abs) == null)
            {
                Cancel();
            }
        }

        private void ResetSnapDragResult()
        {
            snapDragResult.originPoint = null;
            snapDragResult.snapedPoint = null;
            snapDragResult.pointValue = "";
            snapDragResult.splineColor = colorCancel;           
        }

        private void HandleSelection(SnapContextDragCreator<float> _snapDistanceDragCreator)
        {
            // Acts only when the context changes, so moving within one context doesn't re-trigger
            // Select.
            if (currentSnapCreator != _snapDistanceDragCreator)
            {
                if (currentSnapCreator != null)
                {
                    currentSnapCreator.UnSelect();
                }

                currentSnapCreator = _snapDistanceDragCreator;

                if (currentSnapCreator != null)
                {
                    currentSnapCreator.Select();
                }
            }
        }

        private void ValidatePoint()
        {
            // The first point skips the keyboard in every game mode and uses the drag point's
            // current point.
            if (strategyManager.LastPoint == null)
            {
                CreateNewPoint(dragPoint.CurrentPoint);
                return;
            }

            switch (numberLineManager.NumberLineMode)
            {
                case NumberLineGameMode.Sandbox:
                    CreateNewPoint(snapDragResult.snapedPoint);
                    break;
                case NumberLineGameMode.Quiz:
                    // In Target mode the expected answer is the spline value and the keyboard sits
                    // at the spline centre; in Jump mode the answer is the snapped point's value
                    // and the keyboard sits at the drag point.
                    bool isTarget = strategyMode == StrategyMode.Target;
                    decimal pointValue = isTarget ? snapDragResult.SplineValue : snapDragResult.snapedPoint.DecimalValue;
                    Vector3 targetPosition = isTarget ? splineController.SplineCenter : dragPoint.transform.position;
                    bool isPositive = true;

                    // The sign follows the same value as the answer, so 0 counts as positive; for
                    // example, a spline value of -2 in Target mode gives isPositive false.
                    if (isTarget)
                    {
                        isPositive = snapDragResult.SplineValue >= 0;
                    }
                    else
                    {
                        isPositive = snapDragResult.snapedPoint.DecimalValue >= 0;
                    }

                    keyboardValidator.SetupTarget(pointValue, targetPosition, isPositive, isTarget);
                    keyboardValidator.SetEquation(snapDragResult.originPoint.DecimalValue, snapDragResult.SplineValue, snapDragResult.snapedPoint.DecimalValue, isTarget);

                    // ResetKeyboard removes these handlers on close, on creation, on cancel and on
                    // destroy.
                    keyboardValidator.onValidateValue += CheckKeyboardValidate;
                    keyboardValidator.onClose += KeyboardClose;
                    break;
            }
        }

        private void KeyboardClose()
        {
            // Closing puts the drag point back on the snapped point, or on the origin when nothing
            // is snapped.
            dragPoint.SetNumberLinePoint(SnapTargetPoint);
            ResetKeyboard();
        }

        private void CheckKeyboardValidate(bool correct)
        {
            // A wrong answer leaves the keyboard handlers attached, so the player can try again.
            if (correct)
            {
                CreateNewPoint(snapDragResult.snapedPoint);
            }
        }

        private void CreateNewPoint(NumberLinePoint point)
        {
            // Reset clears isDragPointEnabled first, so any RefreshPosition triggered by the
            // strategy update moves the marker to the new origin rather than to the drag point.
            Reset();
            strategyManager.AddNewStrategyPoint(point);
            onShowGraduationValue?.Invoke(true);
            onPointCreate?.Invoke(point);
        }

        public override void Cancel()
        {
            snapDragCreatorManager.Cancel();
            Reset();
            // Reset has already cleared isDragPointEnabled, so the marker animates back to the
            // origin.
            RefreshPosition(true);
            onShowGraduationValue?.Invoke(true);
            onCancel?.Invoke();
        }

        private void Reset()
        {
            if (currentSnapCreator != null)
            {
                currentSnapCreator.UnSelect();
            }

            cancelableManager.RemoveCancelable(this);
            currentSnapCreator = null;
            ResetSnapDragResult();
            // Puts the spline thickness back to 0.1.
            splineController.SetTicknes(0.1f);
            ResetKeyboard();
            isDragPointEnabled = false;
            dragPoint.EnableController(false);
            dragPoint.ShowControlUI(false);
            dragPoint.onDrag -= SetSnapPoint;
            dragPoint.onDragEnd -= DragPointDragEnd;
        }

        private void ResetKeyboard()
        {
            keyboardValidator.onValidateValue -= CheckKeyboardValidate;
            keyboardValidator.onClose -= KeyboardClose;
        }

        public void NumberLineUpdated(INumberLine _numberline)
        {
            RefreshPosition(false);
        }

        private void OnCurrentStrategyUpdated(StrategyData _strategy)
        {
            strategyMode = _strategy.mode;
            // An empty strategy gives a null origin, which hides the marker below.
            NumberLinePoint lastPoint = _strategy.Points.Count < 1 ? null : _strategy.Points.Last();

            // Only a change of origin updates visibility and position; updates that change only
            // the mode store it without moving anything.
            if (originPoint != lastPoint)
            {
                originPoint = lastPoint;
                currentPointView.SetVisible(originPoint != null);
                RefreshPosition(true);
            }
        }

        private void RefreshPosition(bool animate)
        {
            if (originPoint == null) return;

            // While a point is being placed the marker tracks the drag point; otherwise it sits at
            // the origin's position on the line. In both cases MoveToTarget keeps the marker's own
            // y.
            Vector3 pointPos = isDragPointEnabled ? dragPoint.transform.position:numberLine.GetPointPosition(originPoint);
            currentPointView.MoveToTarget(pointPos, animate);
        }

        private void DragPointPositionUpdate()
        {
            // Drag updates move the marker without animation, so it follows the pointer directly.
            RefreshPosition(false);
        }
    }
}
