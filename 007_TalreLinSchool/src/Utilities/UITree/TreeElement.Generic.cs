/*
 * Adds a typed payload to a tree element. Setting the content raises onContentChanged. Every
 * Select call raises onContentSelected, even when the selection state does not change.
 */
using System;

namespace TalreLin.School.Utilities.UITree
{
    public class TreeElement<T> : TreeElement
    {
        protected T content;

        public event Action<ITreeElement, T> onContentSelected;
        public event Action<ITreeElement, T> onContentChanged;

        public T Content => content;

        public virtual void SetContent(T _content)
        {
            content = _content;
            onContentChanged?.Invoke(this, content);
        }

        public override void Select(bool _value)
        {
            base.Select(_value);
            // Base Select recurses into the children, so each typed descendant raises its own
            // event too.
            onContentSelected?.Invoke(this, content);
        }
    }
}
