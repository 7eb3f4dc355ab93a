/*
 * Interface that gives the snapped point for a screen position on a line, relative to an origin
 * point, set up through born parameters and a strategy mode.
 */
using UnityEngine;

namespace VALROVIA.NumberLine.Strategy.Snap
{
    public interface ISnapRuler
    {
        NumberLinePoint OriginPoint { get; }

        void SetBornParameters(INumberLineBornParameters parameters);
        void SetSnapMode(StrategyMode mode);
        NumberLinePoint GetSnapValue(INumberLine _numberline, Vector3 _screenPosition);
        void SetOriginPoint(INumberLine _numberline, NumberLinePoint _originPoint);
    }
}
