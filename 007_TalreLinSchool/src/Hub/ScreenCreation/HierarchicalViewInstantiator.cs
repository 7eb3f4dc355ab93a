using TalreLin.School.Hub.Customizable;
using TalreLin.School.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace TalreLin.School.Hub.ScreenCreation
{
    /// <summary>
    /// Adds cards into containers and sub-containers made from prefabs in the main container. A container prefab shows
    /// its title and index in its first texts, and its last child holds what is added to it.
    /// </summary>
    public class HierarchicalViewInstantiator : SimpleViewInstantiator, IViewInstantiator
    {
        private readonly bool titleBarInside;

        /// <param name="titleBarInside">Whether the title bar sits in the main container, where clearing keeps it.</param>
        public HierarchicalViewInstantiator(bool titleBarInside)
        {
            this.titleBarInside = titleBarInside;
        }

        void IViewInstantiator.Clear(bool keepTitleBar)
        {
            container.DestroyChildren(titleBarInside && keepTitleBar ? 1 : 0);
        }

        RectTransform IViewInstantiator.AddContainer(GameObject prefab, string title, string index)
        {
            var root = Add(prefab, container, title, index);
            return root.GetChild(root.childCount - 1) as RectTransform;
        }

        RectTransform IViewInstantiator.AddSubContainer(GameObject prefab, RectTransform parent, string index)
        {
            return Add(prefab, parent, index, null);
        }

        private RectTransform Add(GameObject prefab, RectTransform parent, string title, string index)
        {
            var root = instantiator.InstantiatePrefab(prefab).AddRectransform(parent, RectTransformAnchorPosition.MiddleCenter);
            var texts = root.GetComponentsInChildren<Text>(true);
            if (texts.Length > 0 && title != null) texts[0].text = title;
            if (texts.Length > 1 && index != null) texts[1].text = index;
            return root;
        }
    }
}
