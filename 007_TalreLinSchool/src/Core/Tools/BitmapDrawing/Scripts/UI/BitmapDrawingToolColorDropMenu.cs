/*
 * A color drop menu that builds its entries at runtime from a palette. Init clones a template
 * button and a template icon for each color, registers each pair as a menu item, then sizes the
 * list to fit them. Init has to run before the base class Start, because Start wires click
 * listeners only for items already in MenuItems and reads the list size as the open size.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TalreLin.School.Core.Tools.BitmapDrawing.Scripts.UI
{
    [RequireComponent(typeof(Button))]
    public class BitmapDrawingToolColorDropMenu : BitmapDrawingToolDropMenu
    {
        [SerializeField] private GameObject templateButton;
        [SerializeField] private Image templateIcon;

        public void Init(List<Color> palette)
        {
            SpawnItems(palette);
            UpdateRectSize(palette.Count);
        }

        private void SpawnItems(List<Color> palette)
        {
            // The template is unparented first, so it is not a child of the list while the clones
            // are added.
            templateButton.transform.SetParent(null);

            foreach (Color color in palette)
            {
                // Button

                GameObject newItem = Instantiate(templateButton);
                // The color goes on the first child's Image, not on the button's own graphic.
                newItem.transform.GetChild(0).gameObject.GetComponent<Image>().color = color;
                newItem.transform.SetParent(menuListRect.transform);

                // Icon

                Image icon = Instantiate(templateIcon);
                // Each icon clone copies the template's parent, position, scale and size, so every
                // icon sits in the same spot and only the active one is visible.
                icon.transform.SetParent(templateIcon.transform.parent);
                icon.color = color;
                icon.transform.localPosition = templateIcon.transform.localPosition;
                icon.transform.localScale = templateIcon.transform.localScale;
                icon.rectTransform.sizeDelta = templateIcon.rectTransform.sizeDelta;
                icon.gameObject.SetActive(false);

                Item item = new Item();
                item.btn = newItem.GetComponent<Button>();
                item.icon = icon;

                MenuItems.Add(item);
            }

            // Entry 7 is marked as selected at start, matching the brush color the UI takes from
            // palette[7]; a palette with fewer than eight colors throws here.
            MenuItems[7].icon.gameObject.SetActive(true);

            // UpdateRectSize still reads templateButton's RectTransform after this, which works
            // because Destroy is deferred until the end of the frame.
            Destroy(templateIcon.gameObject);
            Destroy(templateButton.gameObject);
        }

        private void UpdateRectSize(int itemsCount)
        {
            if (autoSize)
            {
                RectTransform rectSize = templateButton.GetComponent<RectTransform>();

                if (dropdownMode == DropdownMode.Vertical)
                {
                    // Example: a 40-unit-high template with 10 colors gives a list 400 units high.
                    float y = rectSize.sizeDelta.y * itemsCount;
                    menuListRect.sizeDelta = new Vector2(menuListRect.sizeDelta.x, y);
                }
                else
                {
                    float x = rectSize.sizeDelta.x * itemsCount;
                    menuListRect.sizeDelta = new Vector2(x, menuListRect.sizeDelta.y);
                }
            }
        }
    }
}
