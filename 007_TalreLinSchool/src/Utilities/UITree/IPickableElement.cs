/*
 * Element that can be made pickable and selected, with events carrying an ITreeElement when its
 * selection or pickable state changes.
 */
using System;

namespace TalreLin.School.Utilities.UITree
{
    public interface IPickableElement
    {
        event Action<ITreeElement> onSelected;
        event Action<ITreeElement> onPickableStateChanged;

        bool IsPickable { get; }
        bool IsSelected { get; }

        void Select(bool _value);
        void SetPickableState(bool _value);
    }
}
