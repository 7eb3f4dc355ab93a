/*
 * Instantiates a copy of the prefab for an element and, depth-first, for all its descendants, each
 * under its parent view's ChildrenContainer. It binds each copy to its element and links the
 * copies as child and parent.
 */
using UnityEngine;

namespace TalreLin.School.Utilities.UITree
{
    public class TreeViewBuilder
    {
        public static T CreateTreeView<T>(ITreeElement treeRoot, T prefab, Transform parent) where T : Component, ITreeElementView
        {
            T rTreeView = CreateTreeElementView(treeRoot, prefab, parent);

            foreach (var child in treeRoot.Childs)
            {
                // The child is created directly under ChildrenContainer, so AddChild keeps its
                // transform and only sets visibility from the parent's deployed state.
                T rChildView = CreateTreeView(child, prefab, rTreeView.ChildrenContainer);
                rTreeView.AddChild(rChildView);

                rChildView.SetParent(rTreeView);
            }

            return rTreeView;
        }

        private static T CreateTreeElementView<T>(ITreeElement element, T prefab, Transform parent) where T : Component, ITreeElementView
        {
            ITreeElementView rUI = Object.Instantiate(prefab, parent);
            rUI.SetTreeElement(element);
            return (T)rUI;
        }
    }
}
