/*
 * Interface for snapping a drag in a context of type T. Initialize takes the line and an origin
 * point, AllowSnap and TrySnap decide per context, TrySnap fills a SnapDragResult by ref, and
 * ValidatePoint yields results through an enumerator.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VALROVIA.NumberLine.Strategy.Snap
{
    public interface ISnapContextDragCreator<T>
    {
        int SnapPriority { get; }

        bool AllowSnap(T _context);
        SnapDragResult GetSnapDragResult(INumberLine _numberline, Vector3 _screenPosition);
        bool TrySnap(T _context, INumberLine _numberline, Vector3 _screenPosition, ref SnapDragResult _snapDragResult);
        void Initialize(INumberLine _numberline, NumberLinePoint _originPoint);
        IEnumerator<SnapDragResult> ValidatePoint(SnapDragResult _snapDragResult);
    }
}
