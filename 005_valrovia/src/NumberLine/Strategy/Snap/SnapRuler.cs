/*
 * Base for rulers that map a screen position on a number line to a snapped point. The born
 * parameters and strategy mode are pushed in from outside, and the origin point is kept for
 * subclasses and for callers reading OriginPoint.
 */
namespace VALROVIA.NumberLine.Strategy.Snap
{
    using UnityEngine;

    public abstract class SnapRuler : MonoBehaviour, ISnapRuler
    {
        protected INumberLineBornParameters bornParameters;
        protected StrategyMode snapMode;
        protected NumberLinePoint originPoint;
        public NumberLinePoint OriginPoint { get { return originPoint; } }

        public void SetBornParameters(INumberLineBornParameters parameters)
        {
            bornParameters = parameters;
        }

        public void SetSnapMode(StrategyMode mode)
        {
            snapMode = mode;
        }

       
        public abstract NumberLinePoint GetSnapValue(INumberLine _numberline, Vector3 _screenPosition);

        /// <summary>
        /// Virtual so a subclass can react to a new origin; the number line argument is not used
        /// here.
        /// </summary>
        public virtual void SetOriginPoint(INumberLine _numberline, NumberLinePoint _originPoint)
        {
            originPoint = _originPoint;
        }
    }
}
