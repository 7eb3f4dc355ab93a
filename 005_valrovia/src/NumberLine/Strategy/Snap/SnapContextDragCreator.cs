/*
 * Base for snap strategies keyed by a context value of type T. Each one decides through AllowSnap
 * whether it applies to a context, builds a SnapDragResult from a screen position, and runs
 * validators on the final point. Initialize must run before snapping so the ruler knows the origin
 * point. CompareTo orders creators by snapPriority, so a sorted list puts lower priorities first.
 * Select, UnSelect and Cancel pass on to the serialized selectables and validators.
 */
namespace VALROVIA.NumberLine.Strategy.Snap
{
    using UnityEngine;
    using System.Collections;
    using System;
    using System.Collections.Generic;
    using UnityEngine.Events;

    public abstract class SnapContextDragCreator<T> : MonoBehaviour, ISnapContextDragCreator<T>, ISnapContextRuler<T>, ICancelable, ISnapPointValidator, IComparable, ISelectable
    {
        [SerializeField] protected int snapPriority;
        [SerializeField] protected SnapRuler snapRuler;
        [SerializeField] protected Color splineColor;
        [SerializeField] protected List<SnapPointValidator> snapPointValidators;
        [SerializeField] protected List<SnapDragResultModifier> snapDragResultModifiers;
        [SerializeField] protected NumberLinePoint originPoint;

        [SerializeField] protected List<Selectable> selectables;

        [SerializeField] private bool selected;
        public bool Selected { get { return selected; } }

        public int SnapPriority => snapPriority;

        /// <summary>
        /// Compares only snapPriority, and List.Sort uses this: a creator with priority 1 sorts
        /// before one with priority 3. The argument is cast with as, so it is meant to be another
        /// creator of the same T.
        /// </summary>
        public int CompareTo(object obj)
        {
            SnapContextDragCreator<T> other = obj as SnapContextDragCreator<T>;
            return this.snapPriority.CompareTo(other.snapPriority);
        }

        public abstract bool AllowSnap(T _context);


        public abstract SnapDragResult GetSnapDragResult(INumberLine _numberline, Vector3 _screenPosition);

        public abstract bool TrySnap(T _context, INumberLine _numberline, Vector3 _screenPosition, ref SnapDragResult _snapDragResult);

        /// <summary>
        /// Stores the origin and hands it to the ruler, which keeps it as the reference for later
        /// snap results.
        /// </summary>
        public virtual void Initialize(INumberLine _numberline, NumberLinePoint _originPoint)
        {
            originPoint = _originPoint;
            snapRuler.SetOriginPoint(_numberline, _originPoint);
        }

        /// <summary>
        /// Validation au point d'arrivée
        /// </summary>
        public abstract IEnumerator<SnapDragResult> ValidatePoint(SnapDragResult _snapDragResult);

        public virtual void Cancel()
        {
            for (int i = 0; i < snapPointValidators.Count; i++)
            {
                snapPointValidators[i].Cancel();
            }
        }

        /// <summary>
        /// Sets the flag before forwarding the call to every selectable, in list order.
        /// </summary>
        public void Select()
        {
            selected = true;
            for (int i = 0; i < selectables.Count; i++)
            {
                selectables[i].Select();
            }
        }

        public void UnSelect()
        {
            selected = false;
            for (int i = 0; i < selectables.Count; i++)
            {
                selectables[i].UnSelect();
            }
        }
    }
}
