/*
 * View mirroring a tree element: it holds the ITreeElement, a parent view, child views and the
 * Transform that contains them, and it can be deployed or selected, with onDeployed carrying the
 * view.
 */
using System;
using System.Collections.Generic;
using valrovia.ViewSystem;
using UnityEngine;

namespace TalreLin.School.Utilities.UITree
{
    public interface ITreeElementView : IView
    {
        event Action<ITreeElementView> onDeployed;
        
        IEnumerable<ITreeElementView> Children { get; }
        bool IsDeployed { get; }
        ITreeElementView Parent { get; }
        ITreeElement TreeElement { get; }

        void SetParent(ITreeElementView _element);
        void SetTreeElement(ITreeElement _element);

        /// <summary>
        /// Deploy and Select each take the desired state as a bool rather than toggling.
        /// </summary>
        void Deploy(bool _value);
        void Select(bool _value);

        void AddChild(ITreeElementView _view);
        void RemoveChild(ITreeElementView _view);
        Transform ChildrenContainer { get; }
    }
}
