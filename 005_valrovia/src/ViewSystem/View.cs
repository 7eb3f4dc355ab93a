using System;
using UnityEngine;

namespace valrovia.ViewSystem
{
    /// <summary>
    /// A view shown or hidden as a whole. Start shows it as set in the inspector (hidden when
    /// invisibleOnStart) without raising OnVisibleChange; SetVisible applies the state each time
    /// and raises OnVisibleChange on a real change only. A CanvasGroup on the object hides it
    /// (transparent, not interactable, letting clicks through) while the object keeps running;
    /// without one the object is deactivated.
    /// </summary>
    public class View : MonoBehaviour, IView
    {
        [SerializeField]
        protected bool visible = true;

        [SerializeField]
        protected bool invisibleOnStart;

        public bool Visible => visible;

        public bool IsInvisibleOnStart => invisibleOnStart;

        public Action<IView> OnVisibleChange { get; set; }

        private bool initialized;

        /// <summary>
        /// A view already shown or hidden before its Start keeps that state.
        /// </summary>
        public virtual void Start()
        {
            if (!initialized)
            {
                Initialize(!invisibleOnStart && visible);
            }
        }

        public virtual void SetVisible(bool visible)
        {
            var changed = this.visible != visible;
            Initialize(visible);
            if (changed)
            {
                OnVisibleChange?.Invoke(this);
            }
        }

        protected void Initialize(bool visible)
        {
            initialized = true;
            this.visible = visible;
            var group = GetComponent<CanvasGroup>();
            if (group != null)
            {
                group.alpha = visible ? 1f : 0f;
                group.interactable = visible;
                group.blocksRaycasts = visible;
            }
            else
            {
                gameObject.SetActive(visible);
            }
        }
    }
}
