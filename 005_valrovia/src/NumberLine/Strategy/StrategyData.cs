/*
 * Holds one number-line strategy: an ordered list of points whose first entry is the start, plus
 * an optional pair of target points used in Target mode. Points are added without duplicates, can
 * be locked against removal, and can be reordered so a chosen point becomes the start. Removing
 * the start point drops the target pair and falls back to Jump mode. Equality compares the point
 * lists element by element, in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace VALROVIA.NumberLine.Strategy
{
    [Serializable]
    public class StrategyData : IEquatable<StrategyData>
    {
        public StrategyMode mode;

        [SerializeField]
        private List<NumberLinePoint> numberLinePoints = new List<NumberLinePoint>();

        /// <summary>
        /// Two slots, and both must be non-null for HasTargetPoints to report a target pair.
        /// </summary>
        public NumberLinePoint[] TargetModePoints { get; private set; } = new NumberLinePoint[2];

        public List<NumberLinePoint> Points { get { return numberLinePoints; } }

        /// <summary>
        /// Returns the list's first point rather than a target slot once a target pair exists, and
        /// null otherwise.
        /// </summary>
        public NumberLinePoint TargetStartPoint
        {
            get
            {
                if (!HasTargetPoints())
                {
                    return null;
                }

                return Points[0];
            }
        }

        public NumberLinePoint TargetEndPoint
        {
            get
            {
                if (!HasTargetPoints())
                {
                    return null;
                }

                // Picks the target slot that is not the start point. For example, targets {A, B}
                // with start A yield B.
                return TargetModePoints.Where(t => t != Points[0]).FirstOrDefault();
            }
        }

        public StrategyData()
        {
        }

        public StrategyData(StrategyData _source)
        {
            // Copies only the point list, so mode and target points are not carried over.
            numberLinePoints.AddRange(_source.numberLinePoints);
        }

        public StrategyData(List<NumberLinePoint> _points)
        {
            numberLinePoints.AddRange(_points);
        }

        public void SetTargetPoints(NumberLinePoint point0, NumberLinePoint point1)
        {
            // Both slots are cleared first, so a null first point or two equal points leave no
            // target pair.
            TargetModePoints[0] = TargetModePoints[1] = null;

            if (point0 == null || point0.Equals(point1))
            {
                return;
            }

            TargetModePoints[0] = point0;
            TargetModePoints[1] = point1;
        }

        public void SetStartPoint(NumberLinePoint startPoint)
        {
            // First throws on an empty list, so a start point must already exist.
            var oldStart = numberLinePoints.First();

            if (oldStart == startPoint)
            {
                return;
            }

            // The old start is dropped from the list rather than moved. startPoint is also removed
            // from any later position before it goes to index 0, so it appears once.
            numberLinePoints.Remove(oldStart);
            numberLinePoints.Remove(startPoint);
            numberLinePoints.Insert(0, startPoint);
        }

        public bool ContainsPoints(NumberLinePoint _point)
        {
            return numberLinePoints.Contains(_point);
        }

        public bool AddPoint(NumberLinePoint _point)
        {
            if (numberLinePoints.Contains(_point))
            {
                return false;
            }

            numberLinePoints.Add(_point);

            return true;
        }

        public bool LockPoint(NumberLinePoint _point, bool _lock)
        {
            if (!numberLinePoints.Contains(_point))
            {
                return false;
            }

            _point.isLocked = _lock;

            return true;
        }

        public bool RemovePoint(NumberLinePoint _point)
        {
            if (!numberLinePoints.Contains(_point) || _point.isLocked)
            {
                return false;
            }

            // Losing the start invalidates the target pair, so the targets are cleared and the
            // mode returns to Jump.
            if (_point == TargetStartPoint)
            {
                SetTargetPoints(null, null);
                mode = StrategyMode.Jump;
            }

            numberLinePoints.Remove(_point);

            return true;
        }

        public void ClearPoints()
        {
            // Iterates over a copy because removing from the list being enumerated would throw.
            // Locked points survive.
            foreach (var point in numberLinePoints.ToList())
            {
                if (!point.isLocked)
                {
                    numberLinePoints.Remove(point);
                }
            }
        }

        public bool Equals(StrategyData other)
        {
            bool result = false;

            // Lists of different lengths are unequal. Lists of the same length are compared index
            // by index, so order matters.
            if (numberLinePoints.Count == other.numberLinePoints.Count)
            {
                result = true;

                for (int i = 0; i < other.numberLinePoints.Count; i++)
                {
                    if (!numberLinePoints[i].Equals(other.numberLinePoints[i]))
                    {
                        result = false;
                        break;
                    }
                }
            }

            return result;
        }

        public bool HasTargetPoints()
        {
            return !TargetModePoints.Contains(null);
        }

        public bool TargetEndBiggerThanStart()
        {
            if (!HasTargetPoints())
            {
                return false;
            }

            return TargetEndPoint.DecimalValue > Points[0].DecimalValue;
        }
    }
}
