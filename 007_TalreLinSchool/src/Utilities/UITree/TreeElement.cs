/*
 * A plain data node of a tree that holds a name, a parent, a child list and selected and pickable
 * flags, with an event for each. AddChild and RemoveChild keep both sides of a link consistent by
 * calling SetParent on the child. SetParent alone never touches any child list. Select pushes one
 * value down the whole subtree.
 */
using System.Collections.Generic;

namespace TalreLin.School.Utilities.UITree
{
    public class TreeElement : ITreeElement, IPickableElement
    {
        protected List<ITreeElement> childs = new List<ITreeElement>();

        protected ITreeElement parent;

        protected bool isSelected;

        protected bool isPickable = true;

        protected string elementName = "";

        public event System.Action<ITreeElement> onSelected;
        public event System.Action<ITreeElement> onParentChanged;
        public event System.Action<ITreeElement> onPickableStateChanged;
        public event System.Action<ITreeElement> onNameChanged;

        public bool IsSelected => isSelected;
        public bool IsPickable => isPickable;
        public IEnumerable<ITreeElement> Childs => childs;

        public ITreeElement Parent => parent;

        public string ElementName => elementName;

        public virtual void Select(bool _value)
        {
            // The event fires only when the flag actually changes, but the recursion below runs
            // either way, so children that are out of step are still brought in line.
            if (isSelected != _value)
            {
                isSelected = _value;
                onSelected?.Invoke(this);
            }
            childs.ForEach(x=>x.Select(_value));
        }

        public virtual void AddChild(ITreeElement _element)
        {
            // Adding an element that is already a child does nothing, which prevents duplicates
            // and repeated SetParent calls.
            if (!childs.Contains(_element))
            {
                childs.Add(_element);
                _element.SetParent(this);
            }
        }

        public virtual void RemoveChild(ITreeElement _element)
        {
            // Removing an element that is not a child is ignored, so its parent link is left
            // alone.
            if (childs.Contains(_element))
            {
                childs.Remove(_element);
                _element.SetParent(null);
            }
        }

        public virtual void SetParent(ITreeElement _element)
        {
            parent = _element;
            onParentChanged?.Invoke(this);
        }

        public virtual void SetPickableState(bool _value)
        {
            // The event fires only when the state changes.
            if (_value != isPickable)
            {
                isPickable = _value;
                onPickableStateChanged?.Invoke(this);
            }
        }

        public void SetName(string _name)
        {
            // The event fires on every call, even when the name is the same.
            elementName = _name;
            onNameChanged?.Invoke(this);
        }
    }
}
