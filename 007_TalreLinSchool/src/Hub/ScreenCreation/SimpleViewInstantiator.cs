/*
 * Places hub cards into a scrollable container. Init stores the Zenject instantiator, the target
 * container, the scroll view and an optional title bar. The other members read those fields, so
 * Init has to come first. Cards are made from a prefab, made clickable without blocking scrolling,
 * and filled in through their CardConfigurator.
 */
using System;
using TalreLin.School.Hub.Customizable;
using TalreLin.School.Utilities;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

namespace TalreLin.School.Hub.ScreenCreation
{
    public class SimpleViewInstantiator : IViewInstantiator
    {
        protected IInstantiator       instantiator;
        protected RectTransform       container;
        protected ScrollRect          parentScroll;
        
        private ITitleBar             titleBar;

        RectTransform IViewInstantiator.MainContainer => container;
        ScrollRect IViewInstantiator.ScrollRectComponent => parentScroll;
        
        void IViewInstantiator.Init(IInstantiator instantiator, RectTransform container, ScrollRect parentScroll, ITitleBar titleBar)
        {
            this.instantiator  = instantiator;
            this.container     = container;
            this.parentScroll  = parentScroll;
            this.titleBar      = titleBar;
        }
        
        /// <summary>
        /// Does nothing when Init received no title bar.
        /// </summary>
        void IViewInstantiator.RefreshTitle(int chapterID, int themeID = 0, int sessionID = 0)
        {
            titleBar?.Refresh(chapterID, themeID, sessionID);
        }
        
        void IViewInstantiator.Clear(bool titleBarInside)
        {
            // Keeps one child only when a title bar exists and titleBarInside is true. For
            // example, a title bar with true keeps child 0, and every other combination clears all
            // children.
            container.DestroyChildren(titleBar != null & titleBarInside ? 1 : 0);
        }

        RectTransform IViewInstantiator.AddCard(RectTransform container, GameObject prefab, string name, string description, string overlay,
            Sprite icon, int stars, Action OnClick, Action<CardConfigurator> AddMoreConfiguration)
        {
            return BasicAddCard(container, prefab, name, description, overlay, icon, stars, OnClick, AddMoreConfiguration);
        }
        
        /// <summary>
        /// Virtual so subclasses can change how cards are built, while the interface entry point
        /// stays the same.
        /// </summary>
        protected virtual RectTransform BasicAddCard(RectTransform container, GameObject prefab, string name, string description, string overlay,
            Sprite icon, int stars, Action OnClick, Action<CardConfigurator> AddMoreConfiguration)
        {
            // The card is centered with zero offset and size, so the container's layout group is
            // expected to size and place it.
            var newCardGameObject = instantiator.InstantiatePrefab(prefab).AddRectransform(container,
                RectTransformAnchorPosition.MiddleCenter, RectTransformPivotPosition.Center, Vector2.zero, Vector2.zero);

            var eventTrigger = newCardGameObject.GetComponent<EventTrigger>();
            // Only prefabs that carry an EventTrigger become clickable. The button is tied to
            // parentScroll so dragging still scrolls the list.
            if (eventTrigger)
            {
                eventTrigger.MakeScrollableButtonInScrollRect(parentScroll, () => true, OnClick);
                newCardGameObject.gameObject.AddComponent<ActionComponent>().action = OnClick;
            }

            // The prefab is expected to carry a CardConfigurator, because its properties are set
            // without a null check.
            var cardConfigurator = newCardGameObject.GetComponent<CardConfigurator>();
            cardConfigurator.Icon = icon;
            cardConfigurator.Stars = stars;
            cardConfigurator.Description = description;
            cardConfigurator.Name = name;
            cardConfigurator.OverlayText = overlay;
            // Runs last, so the caller's extra configuration can override the fields set above.
            AddMoreConfiguration?.Invoke(cardConfigurator);
            
            return newCardGameObject;
        }

        RectTransform IViewInstantiator.AddContainer(GameObject prefab, string title, string index)
        {
            return null;
        }
        RectTransform IViewInstantiator.AddSubContainer(GameObject prefab, RectTransform container, string index)
        {
            return null;
        }
    }
}
