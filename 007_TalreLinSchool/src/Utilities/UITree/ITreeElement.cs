/*
 * A named tree node with a parent and children, methods to add and remove children, set the parent
 * and rename, and events raised on parent and name changes.
 */
using System;
using System.Collections.Generic;

namespace TalreLin.School.Utilities.UITree
{
    public interface ITreeElement : IPickableElement
    {
        event Action<ITreeElement> onParentChanged;
        event Action<ITreeElement> onNameChanged;

        string ElementName { get; }
        ITreeElement Parent { get; }
        IEnumerable<ITreeElement> Childs { get; }

        void AddChild(ITreeElement _element);
        void RemoveChild(ITreeElement _element);
        void SetParent(ITreeElement _element);

        void SetName(string _name);
    }
}
