/*
 * Builds hub screens inside a scroll area: Init receives the Zenject instantiator, the container,
 * the scroll rect and the title bar, and the Add methods create containers, sub-containers and
 * cards as RectTransforms, while Clear empties the screen and RefreshTitle updates the title from
 * chapter, theme and session ids.
 */
using TalreLin.School.Hub.Customizable;
using TalreLin.School.Products;
using UnityEngine;
using UnityEngine.UI;
using VALROVIA.IoC;

namespace TalreLin.School.Hub.ScreenCreation
{
    public interface IViewInstantiator
    {
        RectTransform MainContainer { get; }
        ScrollRect ScrollRectComponent { get; }

        void Init(global::Zenject.IInstantiator instantiator, RectTransform container, ScrollRect parentScroll,
            ITitleBar title);

        void Clear(bool titleBarInside = false);

        void RefreshTitle(int chapterID, int themeID = 0, int sessionID = 0);

        RectTransform AddContainer(GameObject prefab, string title, string index);

        RectTransform AddSubContainer(GameObject prefab, RectTransform container, string index);

        /// <summary>
        /// Optional arguments let a card omit its text, icon and click action; stars defaults to
        /// -1, and AddMoreConfiguration receives the CardConfigurator for extra setup.
        /// </summary>
        RectTransform AddCard(RectTransform container, GameObject prefab, string name = "", string description = "",
            string overlay = "", Sprite icon = null, int stars = -1, System.Action OnClick = null,
            System.Action<CardConfigurator> AddMoreConfiguration = null);
    }
}
