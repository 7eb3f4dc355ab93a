/*
 * Keeps a row of page dots and a selector in step with the current page index: the index is
 * clamped to the dots that exist, and each time it is set the selector jumps to that dot's
 * position.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalreLin.School.Stickers.Views.Desktop
{
    /// <summary>
    /// The page dots: one item per page under NavigationBarItemContainer (a tap raises Selection with its index); the
    /// selector (the worm) sits on the current page's dot.
    /// </summary>
    public class NavigationBar : MonoBehaviour
    {
        [SerializeField] private Transform navigationBarItemContainer;
        [SerializeField] private Button itemPrefab;
        [SerializeField] private Transform selector;
        private int index;

        public delegate void SelectionEvent(int index);
        public event SelectionEvent Selection;

        public Transform NavigationBarItemContainer => navigationBarItemContainer;

        public void SetNavigationItemCount(int count)
        {
            // Starting from the current child count means a later call with a larger count adds
            // only the missing dots, and a smaller count removes none.
            for (int i = navigationBarItemContainer.childCount; i < count; i++)
            {
                // A copy of i, so each dot's listener reports its own index and not the loop
                // variable's final value.
                int item = i;
                Button dot = Instantiate(itemPrefab, navigationBarItemContainer);
                dot.name = "Page" + i;
                dot.gameObject.SetActive(true);
                dot.onClick.AddListener(() => Selection?.Invoke(item));
            }
            SetNavigationItemIndex(index);
        }

        public void SetNavigationItemIndex(int index)
        {
            // Clamped to the existing dots, and 0 when there are none; for example, index 7 with 3
            // dots becomes 2.
            this.index = Mathf.Clamp(index, 0, Mathf.Max(0, navigationBarItemContainer.childCount - 1));
            if (selector && GetSelectorTarget())
            {
                selector.position = GetSelectorTarget().position;
            }
        }

        public int GetNavigationItemIndex()
        {
            return index;
        }

        public Transform GetSelectorTarget()
        {
            // Null when there are no dots, which makes SetNavigationItemIndex leave the selector
            // where it is.
            return navigationBarItemContainer.childCount > 0 ? navigationBarItemContainer.GetChild(index) : null;
        }

        public void SetNavigationBarItemSelector(Transform selector)
        {
            this.selector = selector;
            SetNavigationItemIndex(index);
        }
    }
}
