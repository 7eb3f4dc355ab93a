/*
 * Lets the user choose the snapped point by dragging. ValidatePoint turns the drag point on,
 * passes the result to the spline controller and subscribes to the validate click. It then yields
 * the same result object on each step, copying in the drag point's current point and its value
 * text whenever they differ. Once the click sets validated, it yields one last time and ends.
 * Cancel resets the spline controller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VALROVIA.NumberLine.Strategy.Snap
{
    // With this validator, the user can drag the strategy point to select the appropriate SnapPoint
    public class SnapPointValidatorDragSelector : SnapPointValidator
    {
        [SerializeField] private StrategyDragPoint dragPoint;
        [SerializeField] private StrategyDragPointSplineController splineController;

        private bool validated;
        
        public override IEnumerator<SnapDragResult> ValidatePoint(SnapDragResult _snapDragResult)
        {
            validated = false;


            dragPoint.EnableController(true);
            
            splineController.SetPoint(_snapDragResult,Vector3.zero);

            dragPoint.onClickValidate += OnValidateCurrentPoint;

            while (!validated)
            {
                if (!dragPoint.CurrentPoint.Equals(_snapDragResult.snapedPoint))
                {
                    _snapDragResult.snapedPoint = dragPoint.CurrentPoint;
                    _snapDragResult.pointValue = _snapDragResult.snapedPoint.DecimalValue.ToString();
                }

                yield return _snapDragResult;
            }

            yield return _snapDragResult;
            
        }

        public override void Cancel()
        {
            splineController.Reset();
        }

        private void OnValidateCurrentPoint()
        {
            validated = true;
            // Unsubscribing here stops handlers from piling up, since each ValidatePoint call
            // subscribes again.
            dragPoint.onClickValidate -= OnValidateCurrentPoint;
        }
    }
}
