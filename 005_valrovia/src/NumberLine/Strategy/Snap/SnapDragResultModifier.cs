/*
 * Abstract base for components that rewrite a SnapDragResult in place through ModifyData, with an
 * inspector-set enabled flag exposed as ModifierEnabled.
 */
using UnityEngine;

namespace VALROVIA.NumberLine.Strategy.Snap
{
    public abstract class SnapDragResultModifier : MonoBehaviour, ISnapDragResultModifier
    {
        [SerializeField]
        protected bool modifierEnabled = true;
        
        public bool ModifierEnabled
        {
            get => modifierEnabled;
            set => modifierEnabled = value;
        }

        public abstract void ModifyData(ref SnapDragResult _snapDragResult);
    }
}
