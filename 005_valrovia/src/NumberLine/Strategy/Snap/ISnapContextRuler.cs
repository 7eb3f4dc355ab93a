/*
 * Interface for ruler snapping in context T. Initialize takes the line and origin point, then
 * TrySnap fills a result by ref.
 */
using UnityEngine;

namespace VALROVIA.NumberLine.Strategy.Snap
{
    public interface ISnapContextRuler<T>
    {
        void Initialize(INumberLine _numberline, NumberLinePoint _originPoint);
        bool TrySnap(T _context, INumberLine _numberline, Vector3 _screenPosition, ref SnapDragResult _snapDragResult);
    }
}
