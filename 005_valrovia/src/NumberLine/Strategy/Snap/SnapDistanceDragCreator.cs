/*
 * Snaps when a float context is at or under a serialized threshold. The ruler turns the screen
 * position into a point. A result is then built from the ruler's origin, the snapped value as text
 * and this creator's color, and enabled modifiers edit it in list order. ValidatePoint chains the
 * inherited validators, feeding each one the last result the previous one produced.
 */
namespace VALROVIA.NumberLine.Strategy.Snap
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.Events;

    public class SnapDistanceDragCreator : SnapContextDragCreator<float>
    {
        [SerializeField] float distanceTreshlod;


        public override bool AllowSnap(float _context)
        {
            // Inclusive: with a threshold of 5, a context of exactly 5 still snaps.
            return _context <= distanceTreshlod;
        }

        public override SnapDragResult GetSnapDragResult(INumberLine _numberline, Vector3 _screenPosition)
        {
            NumberLinePoint snapedPoint = snapRuler.GetSnapValue(_numberline, _screenPosition);
            // Takes the origin from the ruler, which Initialize set to the same point as the base
            // field.
            return GetSnapDragResult(snapRuler.OriginPoint, snapedPoint);
        }

        public override bool TrySnap(float _context, INumberLine _numberline, Vector3 _screenPosition, ref SnapDragResult _snapDragResult)
        {
            // When snapping is refused, the ref result is not assigned here, so the caller keeps
            // whatever it passed in.
            var b = AllowSnap(_context);
            if (b)
            {
                var result = GetSnapDragResult(_numberline, _screenPosition);
                _snapDragResult = result;
            }
            return b;
        }

        SnapDragResult GetSnapDragResult(NumberLinePoint _originPoint, NumberLinePoint _snapedPoint)
        {
            SnapDragResult snapDragResult = new SnapDragResult();
            snapDragResult.originPoint = _originPoint;
            snapDragResult.snapedPoint = _snapedPoint;
            snapDragResult.pointValue = _snapedPoint.DecimalValue.ToString();
            snapDragResult.splineColor = splineColor;
            // Disabled modifiers are skipped; enabled ones get the result by ref, so each sees the
            // changes made by earlier ones.
            for (int i = 0; i < snapDragResultModifiers.Count; i++)
            {
                if (snapDragResultModifiers[i].ModifierEnabled)
                {
                    snapDragResultModifiers[i].ModifyData(ref snapDragResult);
                }
            }

            return snapDragResult;
        }

        /// <summary>
        /// Yields every intermediate result from each validator as it arrives, then repeats the
        /// last one, so the final item is always the outcome. With no validators the input is
        /// yielded once, unchanged.
        /// </summary>
        public override IEnumerator<SnapDragResult> ValidatePoint(SnapDragResult _snapDragResult)
        {
            SnapDragResult currentSnapDragResult = _snapDragResult;
            int i = 0;
            while (i < snapPointValidators.Count)
            {
                IEnumerator<SnapDragResult> iterator = snapPointValidators[i].ValidatePoint(currentSnapDragResult);
                while (iterator.MoveNext())
                {
                    currentSnapDragResult = iterator.Current;
                    yield return iterator.Current;
                }
                i++;
            }
            yield return currentSnapDragResult;
        }
    }
}
