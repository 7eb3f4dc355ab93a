/*
 * Holds a shape's numerator and denominator as serialized fields and announces each change through
 * onFractionChange to listeners such as a fraction display.
 */
using System;
using UnityEngine;

namespace VALROVIA.FractionTool
{
    /// <summary>
    /// A shape's fraction: its numerator and denominator, with a change event.
    /// </summary>
    public class Fractionable : MonoBehaviour, IFraction
    {
        [SerializeField] protected int numerator = 1;
        [SerializeField] protected int denominator = 1;

        public int Numerator => numerator;

        public int Denominator => denominator;

        public event Action<int, int> onFractionChange;

        /// <summary>
        /// Values are stored as given, unreduced; passing false for _event updates them without
        /// notifying listeners.
        /// </summary>
        public virtual void SetFraction(int _numerator, int _denominator, bool _event = true)
        {
            numerator = _numerator;
            denominator = _denominator;
            if (_event && onFractionChange != null)
            {
                onFractionChange(numerator, denominator);
            }
        }
    }
}
