using UnityEngine;

namespace VALROVIA.FractionTool.Circle
{
    /// <summary>
    /// A piece of a circle: its fraction of the whole and the slice that draws it.
    /// </summary>
    public class CirclePartFraction : Fractionable
    {
        [SerializeField] private CirclePart circlePart;

        public CirclePart CirclePart => circlePart;

        /// <summary>
        /// Sets the fraction and opens the slice to that share of the circle.
        /// </summary>
        public void SetFractionAndCircle(int _numerator, int _denominator, bool _event)
        {
            SetFraction(_numerator, _denominator, _event);
            circlePart.SetSliceAngle(360f * _numerator / _denominator);
        }
    }
}
