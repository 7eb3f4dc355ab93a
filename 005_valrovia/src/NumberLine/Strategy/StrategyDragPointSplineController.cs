/*
 * Draws the arc from a jump's origin to where the drag currently lands, labelled with the jump's
 * value or a hidden-value sign. SetPoint feeds it snap results and raw drag positions. The drag
 * point's position updates redraw it only while that point's controller is enabled. Creating a
 * point or cancelling in the creator manager clears the snap result and, after a short delay,
 * resets the spline.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VALROVIA.NumberLine.HeadMarks;
using VALROVIA.NumberLine.Strategy.Snap;
using Zenject;

namespace VALROVIA.NumberLine.Strategy
{
    public class StrategyDragPointSplineController : MonoBehaviour
    {
        [Inject]
        private INumberLine numberLine;
        [Inject]
        private StrategyCreatorManager creatorManager;

        [SerializeField]
        private StrategyDragPoint strategyDragPoint;
        [SerializeField]
        private NumberLineSpline numberLineSpline;
        [SerializeField]
        private string hideValueSign = "?";

        private SnapDragResult snapDragResult;
        /// <summary>
        /// Cached so that a snap result without an origin point still draws from the previous
        /// origin.
        /// </summary>
        private Vector3 lastOriginPoint;
        private Vector3 dragPos;

        private bool isEnabled;
        private bool isHideValue;

        public Vector3 SplineCenter { get { return numberLineSpline.Center; } }

        private void Awake()
        {
            strategyDragPoint.onEnableController += EnableController;
            strategyDragPoint.onPositionUpdate += DragPointPositionUpdate;
            creatorManager.onPointCreate += OnPointCreate;
            // Every handler registered here is removed in OnDestroy.
            creatorManager.onCancel += Reset;
        }

        public void SetPoint(SnapDragResult _snapDragResult, Vector3 _dragPos)
        {
            snapDragResult = _snapDragResult;
            dragPos = _dragPos;
            Refresh();
        }

        private void EnableController(bool _enable)
        {
            // While this is false, drag point moves do not redraw the spline, but SetPoint still
            // does.
            isEnabled = _enable;
        }

        public void SetColor(Color color)
        {
            numberLineSpline.SetColor(color);
        }

        public void SetTicknes(float val)
        {
            numberLineSpline.SetTicknes(val);
        }

        public void HideValue(bool hide)
        {
            isHideValue = hide;
        }

        private void DragPointPositionUpdate()
        {
            if (isEnabled)
            {
                Refresh();
            }
        }

        private void Refresh()
        {
            // No snap result means nothing to draw, including right after a reset.
            if (snapDragResult == null)
            {
                return;
            }

            var origin = lastOriginPoint;

            if (snapDragResult.originPoint != null)
            {
                origin = numberLine.GetPointPosition(snapDragResult.originPoint);
                lastOriginPoint = origin;
            }

            // Falls back to the raw drag position when nothing was snapped.
            Vector3 end = snapDragResult.snapedPoint != null ? numberLine.GetPointPosition(snapDragResult.snapedPoint) : dragPos;
            // The label reads isHideValue at each refresh, so HideValue takes effect on the next
            // redraw.
            numberLineSpline.DisplayInformation(isHideValue ? hideValueSign : snapDragResult.SplineTextValue);
            numberLineSpline.SetPositions(origin, end);
        }

        private void OnPointCreate(NumberLinePoint obj)
        {
            Reset();
        }

        public void Reset()
        {
            StartCoroutine(ResetCoroutine());
        }

        private IEnumerator ResetCoroutine()
        {
            EnableController(false);
            // Cleared before the wait, so redraws during the 0.05 s delay do nothing before the
            // spline resets.
            snapDragResult = null;
            yield return new WaitForSeconds(0.05f);
            numberLineSpline.Reset();
        }

        private void OnDestroy()
        {
            strategyDragPoint.onEnableController -= EnableController;
            strategyDragPoint.onPositionUpdate -= DragPointPositionUpdate;
            creatorManager.onPointCreate -= OnPointCreate;
            creatorManager.onCancel -= Reset;
        }
    }
}
