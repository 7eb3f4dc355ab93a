/*
 * A button that opens and closes a menu panel by tweening its RectTransform along one axis with
 * DOTween. Awake stores the open size from the panel when autoSize is off, then collapses the
 * panel to zero. Start takes the open size from the list instead when autoSize is on, and hooks up
 * each item button and the toggle button. Clicking an item shows only that item's icon, closes the
 * menu if autoHide is set, and raises ItemSelected with the item's index. Opening one menu first
 * closes every other open menu in the scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

namespace TalreLin.School.Core.Tools.BitmapDrawing.Scripts.UI
{
    /// <summary>
    /// Carries the index of the clicked item in MenuItems.
    /// </summary>
    public class BitmapDrawingToolDropMenuEvent : UnityEvent<int> { }

    [RequireComponent(typeof(Button))]
    public class BitmapDrawingToolDropMenu : MonoBehaviour
    {
        [SerializeField] protected bool autoSize = true;

        [SerializeField] private float dropDuration = 0.5f;
        [SerializeField] private bool autoHide = true;

        private Image imageButton;

        [SerializeField] private RectTransform menuRect;
        [SerializeField] protected RectTransform menuListRect;

        [SerializeField] protected DropdownMode dropdownMode;

        public bool isOpenMenu { get; private set; }
        [SerializeField] protected List<Item> MenuItems;
        /// <summary>
        /// The open extent on the active axis: height when Vertical, width when Horizontal.
        /// </summary>
        private float menuSize;

        public BitmapDrawingToolDropMenuEvent ItemSelected = new BitmapDrawingToolDropMenuEvent();

        private void Awake()
        {
            imageButton = GetComponent<Image>();

            if (!autoSize)
            {
                menuSize = dropdownMode == DropdownMode.Vertical ? menuRect.sizeDelta.y : menuRect.sizeDelta.x;
            }

            // The panel collapses on the active axis, so each menu starts closed, matching
            // isOpenMenu's default of false.
            menuRect.sizeDelta = dropdownMode == DropdownMode.Vertical ? new Vector2(menuRect.sizeDelta.x, 0) : new Vector2(0, menuRect.sizeDelta.y);
        }

        protected virtual void Start()
        {
            // The size is read in Start because a list resized during another object's Awake, as
            // the color menu's Init does, is already final by then.
            if (autoSize && menuListRect != null)
            {
                menuSize = dropdownMode == DropdownMode.Vertical ? menuListRect.sizeDelta.y : menuListRect.sizeDelta.x;
            }

            foreach (Item item in MenuItems)
            {
                if (item.btn != null)
                {
                    // foreach gives each iteration its own variable, so each button's lambda
                    // reports its own item.
                    item.btn.onClick.AddListener(() =>
                    {
                        OnClickMenuItem(item);
                    });
                }
            }

            GetComponent<Button>().onClick.AddListener(OnClickShowHideMenu);
        }

        protected virtual void OnClickMenuItem(Item clickedItem)
        {
            foreach (Item item in MenuItems)
            {
                // Only the clicked item's icon stays active.
                item.ShowIcon(item == clickedItem);
            }

            if (autoHide)
            {
                ShowHideMenu(false);
            }

            // Item does not override equality, so IndexOf matches by reference and returns the
            // item's position in MenuItems.
            ItemSelected.Invoke((MenuItems.IndexOf(clickedItem)));
        }

        private void OnClickShowHideMenu()
        {
            if (!isOpenMenu)
            {
                // Every drop menu in the scene is searched, so opening this one closes any other
                // that is open.
                BitmapDrawingToolDropMenu[] dropMenus = FindObjectsOfType<BitmapDrawingToolDropMenu>();
                foreach (BitmapDrawingToolDropMenu dropMenu in dropMenus)
                {
                    if (dropMenu.isOpenMenu)
                    {
                        dropMenu.ShowHideMenu(false);
                    }
                }
            }

            ShowHideMenu(!isOpenMenu);
        }

        public void ShowHideMenu(bool show)
        {
            isOpenMenu = show;
            // Closing tweens to zero and opening tweens back to menuSize.
            float size = isOpenMenu ? menuSize : 0;


            // OutQuad makes the opening slow down as it finishes; InQuad makes the closing start
            // slowly.
            Ease ease = show ? Ease.OutQuad : Ease.InQuad;

            if (dropdownMode == DropdownMode.Vertical)
            {
                // The other axis keeps the size it has at the moment the tween is created.
                DOTween.To(() => menuRect.sizeDelta, y => menuRect.sizeDelta = y, new Vector2(menuRect.sizeDelta.x, size), dropDuration)
                    .SetEase(ease);
            }
            else
            {
                DOTween.To(() => menuRect.sizeDelta, x => menuRect.sizeDelta = x, new Vector2(size, menuRect.sizeDelta.y), dropDuration)
                    .SetEase(ease);
            }
        }

        public enum DropdownMode { Vertical, Horizontal }

        [Serializable]
        public class Item
        {
            public Button btn;
            public Image icon;

            public void ShowIcon(bool show)
            {
                // Items without an icon are ignored.
                if (icon == null)
                {
                    return;
                }

                icon.gameObject.SetActive(show);
            }
        }
    }
}
