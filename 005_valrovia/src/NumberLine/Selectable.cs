/*
 * Base for number-line objects that can be selected; it holds a serialized flag that subclasses
 * keep current by calling base in their overrides.
 */
using UnityEngine;
using Zenject;

namespace VALROVIA.NumberLine
{
    public abstract class Selectable : MonoBehaviour, ISelectable
    {
        [SerializeField] private bool selected;

        #region Properties
        public bool Selected { get => selected; }
        #endregion

        public virtual void Select()
        {
            selected = true;
        }
        public virtual void UnSelect()
        {
            selected = false;
        }

    }
}
