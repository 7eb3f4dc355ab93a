/*
 * Represents one node of a tree of ITreeElement items. It holds a parent link and a list of child
 * views, places child components under rootChildsView, and shows children only while deployed.
 * SetTreeElement moves event subscriptions from the old element to the new one and refreshes the
 * display through RefreshNameView and RefreshToggleView, which are empty here for subclasses to
 * override. SetVisible toggles the GameObject and raises onVisibleChange. Deploy pushes its state
 * to every direct child and raises onDeployed. Subscriptions are dropped on destroy.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
using valrovia.ViewSystem;

namespace TalreLin.School.Utilities.UITree
{
    public class TreeView : MonoBehaviour, ITreeElementView, IView
    {
        /// <summary>
        /// Wraps the same delegate as the onVisibleChange event, so assigning through the setter
        /// replaces all existing subscribers.
        /// </summary>
        public Action<IView> OnVisibleChange { get => onVisibleChange; set => onVisibleChange = value; }
        public bool IsDeployed => isDeployed;
        public ITreeElementView Parent => parent;
        public ITreeElement TreeElement => treeElement;
        public bool Visible { get => isVisible; set => SetVisible(value); }
        public IEnumerable<ITreeElementView> Children => children;
        public Transform ChildrenContainer => rootChildsView;

        public event Action<ITreeElementView> onDeployed;

        /// <summary>
        /// Starts true, so SetVisible(true) on a fresh view does nothing even if its GameObject is
        /// inactive.
        /// </summary>
        protected bool  isVisible = true;

        protected bool                      isDeployed;
        protected List<ITreeElementView>    children = new List<ITreeElementView>();
        protected ITreeElementView          parent;
        protected ITreeElement              treeElement;

        [SerializeField]
        private Transform   rootChildsView;

        public event Action<IView> onVisibleChange;

        public virtual void Deploy(bool _value)
        {
            isDeployed = _value;
            // Only direct children are set here; deeper descendants keep their own visibility
            // state.
            children.ForEach(x => x.SetVisible(isDeployed));

            onDeployed?.Invoke(this);
        }

        public virtual void Select(bool _value)
        {
            treeElement?.Select(_value);
        }

        protected virtual void PlugTreeElementEvents(ITreeElement _element)
        {
            if(_element != null)
            {
                _element.onPickableStateChanged += RefreshToggleView;
                _element.onSelected             += RefreshToggleView;
                _element.onNameChanged          += RefreshNameView;
            }
        }


        protected virtual void UnPlugTreeElementEvents(ITreeElement _element)
        {
            if (_element != null)
            {
                _element.onPickableStateChanged -= RefreshToggleView;
                _element.onSelected             -= RefreshToggleView;
                _element.onNameChanged          -= RefreshNameView;
            }
        }

        public void SetParent(ITreeElementView _element)
        {
            this.parent = _element;
        }

        public virtual void SetTreeElement(ITreeElement _element)
        {
            // Unhooking first stops a replaced element from refreshing this view later.
            UnPlugTreeElementEvents(treeElement);

            treeElement = _element;

            // Passing null detaches the old element and leaves the displayed name and toggle
            // unchanged.
            if (_element != null)
            {
                PlugTreeElementEvents(treeElement);

                RefreshNameView(treeElement);
                RefreshToggleView(treeElement);
            }
        }
        public virtual void SetVisible(bool visible)
        {
            // Repeated calls with the same value neither touch the GameObject nor raise the event.
            if (isVisible != visible)
            {
                isVisible = visible;
                gameObject.SetActive(isVisible);
                onVisibleChange?.Invoke(this);
            }
        }

        public IEnumerator SetVisibleAsync(bool visible)
        {
            SetVisible(visible);
            // Completes one frame after the change.
            yield return null;
        }
        protected virtual void RefreshToggleView(ITreeElement _element)
        {
        }

        protected virtual void RefreshNameView(ITreeElement _element)
        {
        }

        public virtual void AddChild(ITreeElementView _view)
        {
            // A view already present is ignored, so adding it twice has no effect.
            if (!children.Contains(_view))
            {
                children.Add(_view);

                if(_view is Component _comp)
                {
                    // Position and scale are reset only when reparenting. A child already under
                    // the container, as the builder creates them, keeps its transform.
                    if (_comp.transform.parent != ChildrenContainer)
                    {
                        _comp.transform.SetParent( ChildrenContainer);
                        _comp.transform.localPosition = Vector3.zero;
                        _comp.transform.localScale = Vector3.one;
                    }
                }

                // A child added to a collapsed node starts hidden.
                _view.SetVisible(isDeployed);
            }
        }

        public virtual void RemoveChild(ITreeElementView _view)
        {
            if (children.Contains(_view))
            {
                // Only the list and the transform parent change; the child's visibility and its
                // parent link stay as they were.
                children.Remove(_view);

                if (_view is Component _comp)
                {
                    _comp.transform.SetParent(null);
                }
            }
        }

        private void OnDestroy()
        {
            UnPlugTreeElementEvents(treeElement);
        }
    }
}
