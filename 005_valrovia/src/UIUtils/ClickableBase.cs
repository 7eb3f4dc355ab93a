/*
 * Base for clickable objects: a pointer click invokes the serialized UnityEvent unless isClickable
 * is false, and the OnClicked event adds and removes listeners on that same UnityEvent.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace VALROVIA.UIUtils
{
    public abstract class ClickableBase : InteractionBase, IPointerClickHandler
    {
        public bool isClickable = true;

        public event UnityAction OnClicked
        {
            add { _OnClicked.AddListener(value); }
            remove { _OnClicked.RemoveListener(value); }
        }

        [SerializeField]
        protected UnityEvent _OnClicked;

        public void OnPointerClick(PointerEventData eventData)
        {
            if (isClickable)
            {
                _OnClicked.Invoke();
            }
        }
    }
}
