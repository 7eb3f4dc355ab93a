/*
 * Shows one tree node in a Unity UI: its name, a selection toggle and an expand arrow. It also
 * rebuilds the layout when a branch opens or closes. Every view tracks the topmost view of its
 * hierarchy in viewRoot. Awake sets viewRoot to the view itself, and AddChild pushes the parent's
 * viewRoot down through the whole added subtree. Deploy climbs the Parent links to the top view
 * and rebuilds layouts from there. Children are rebuilt before their parents, and the arrow is
 * redrawn after children are added or removed and after a toggle.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace TalreLin.School.Utilities.UITree
{
    public class CanvasTreeView : TreeView
    {
        private CanvasTreeView viewRoot;

        [SerializeField] private Text nameText;
        [SerializeField] private Toggle selectedToggle;
        [SerializeField] private GameObject arrow;
        [SerializeField] private Image arrowImage;
        [SerializeField] private Color arrowColor = Color.white;
        [SerializeField] private Sprite arrowRight;
        [SerializeField] private Sprite arrowDown;

        private void Awake()
        {
            // A view starts as its own root until a parent adopts it through AddChild.
            viewRoot = this;
            RefreshArrow();
        }

        public override void AddChild(ITreeElementView _element)
        {
            base.AddChild(_element);
            (_element as CanvasTreeView).SetViewRoot(viewRoot);
            RefreshArrow();
        }

        private void SetViewRoot(CanvasTreeView _rootView)
        {
            viewRoot = _rootView;
            // Recurses so every descendant of the adopted subtree gets the same root.
            children.ForEach(x => (x as CanvasTreeView).SetViewRoot(viewRoot));
        }
        
        protected override void RefreshToggleView(ITreeElement _element)
        {
            // The listener is detached while isOn is set from the model, so the toggle change does
            // not call Select back; it is reattached afterwards.
            selectedToggle.onValueChanged.RemoveListener(Select);
            selectedToggle.isOn = _element.IsSelected;
            selectedToggle.onValueChanged.AddListener(Select);
            // Elements that cannot be picked get no toggle at all.
            selectedToggle.gameObject.SetActive(_element.IsPickable);
        }

        
        protected override void RefreshNameView(ITreeElement _element)
        {
            nameText.text = _element.ElementName;
        }
        public void ToggleDeploy()
        {
            // Flips the expanded state, then swaps the arrow sprite to match.
            Deploy(!isDeployed);
            RefreshArrow();
        }

        public override void Deploy(bool _value)
        {
            base.Deploy(_value);
            // Rebuilding starts at the topmost view, because a branch that changes size also
            // changes the size of every ancestor.
            ITreeElementView root = this;
            while (root.Parent != null)
            {
                root = root.Parent;
            }
            (root as CanvasTreeView).RefreshLayouts();
        }

        private void RefreshLayouts()
        {
            // Expanded children are rebuilt first, so this view measures their new sizes;
            // collapsed nodes and hidden children are skipped.
            if(isDeployed)
                foreach (ITreeElementView child in children.Where(x => x.Visible))
                    (child as CanvasTreeView).RefreshLayouts();
            if(isVisible)
            {
                // The children container is rebuilt before the view's own transform, which
                // contains it.
                LayoutRebuilder.ForceRebuildLayoutImmediate(ChildrenContainer as RectTransform);
                LayoutRebuilder.ForceRebuildLayoutImmediate(transform as RectTransform);
            }
        }

        public override void RemoveChild(ITreeElementView _view)
        {
            base.RemoveChild(_view);
            RefreshArrow();
        }

        private void RefreshArrow()
        {
            // With no children the arrow becomes fully transparent and ignores clicks. The sprite
            // points down when the node is expanded and right when it is collapsed.
            bool hasChildren = children.Count > 0;
            Color newColor = arrowColor;
            newColor.a = hasChildren ? 1 : 0;
            arrowImage.color = newColor;
            arrowImage.raycastTarget = hasChildren;
            arrowImage.sprite = isDeployed ? arrowDown : arrowRight;
        }
    }
}
