/*
 * Builds a sandbox screen with one titled group per key of the activity groupings, each holding a
 * grid of activity cards. In the fixed mode every group is filled at once. In the collapsible mode
 * a group fills only when opened, empties when closed, and its open state can be restored and
 * reported through the two callbacks. Grid height is computed by hand from the child count, and
 * layouts are forced to rebuild after each toggle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalreLin.School.Core.Curriculum;
using TalreLin.School.Core.Progression;
using TalreLin.School.Utilities;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TalreLin.School.Hub.ScreenCreation
{
    public class StartedSandbox : ScreenBuilderBase
    {
        public StartedSandbox(ActivityViewManager activityViewManager, IViewInstantiator viewInstantiator, HubPresset presets,
            StatusInfo.FromPath screenType, Action OnExit, bool collapsable, 
            Action<string> OnToggle = null, Func<string, bool> GetToggleState = null) :
            base(activityViewManager, viewInstantiator, presets, screenType, OnExit)
        {
            this.collapsable     = collapsable;
            this.OnToggle        = OnToggle;
            this.GetToggleState  = GetToggleState;
        }
        
        private readonly bool collapsable;
        private Action<string>   OnToggle;
        private Func<string, bool> GetToggleState;
        
        /// <summary>
        /// Each group's Key is used as its container title and as the value passed to the toggle
        /// callbacks.
        /// </summary>
        public void Create(IEnumerable<IGrouping<string, ActivityViewInfo>> activityGroups)
        {
            ViewInstantiator.Clear(true);
            foreach (var activityGroup in activityGroups)
            {
                var outsideContainer = ViewInstantiator.AddContainer(presets.mainContainerPrefab, activityGroup.Key, string.Empty);
                var    configurationContainer = ViewInstantiator.AddSubContainer(presets.quizGroupContainerPrefab, outsideContainer, string.Empty);
                // Expects the outer container's first child to be the clickable background, with
                // its second child being the arrow that rotates.
                var    backgroundContainer  = outsideContainer.GetChild(0) as RectTransform;
                var    toggler              = backgroundContainer.GetChild(1) as RectTransform;

                if(!collapsable)
                {
                    toggler.gameObject.SetActive(false);
                    FillActivity(configurationContainer, activityGroup);
                }
                else
                {
                    // The whole background acts as the toggle button, and an EventTrigger is added
                    // if the prefab has none.
                    var eventTrigger = backgroundContainer.GetComponent<EventTrigger>() ?? backgroundContainer.gameObject.AddComponent<EventTrigger>();
                    if (eventTrigger != null)
                    {
                        eventTrigger.MakeScrollableButtonInScrollRect(ViewInstantiator.ScrollRectComponent, () => true, () => {
                            // OnToggle receives the group key before the state flips.
                            // GetToggleState is read only once, at build time, and a missing
                            // callback means the group starts closed.
                            OnToggle?.Invoke(activityGroup.Key);
                            Toggle(!configurationContainer.gameObject.activeSelf, configurationContainer, toggler, activityGroup);
                        });
                    }
                    
                    // The container starts inactive and empty, so the Toggle below either fills it
                    // or leaves it closed.
                    configurationContainer.gameObject.SetActive(false);
                    configurationContainer.GetComponent<ContentSizeFitter>().enabled = false;
                    Toggle(GetToggleState?.Invoke(activityGroup.Key) ?? false, configurationContainer, toggler, activityGroup);
                }
            }
        }

        private void FillActivity(RectTransform configurationContainer, IGrouping<string, ActivityViewInfo> activityGroup)
        {
            foreach (var activityVM in activityGroup)
            {
                var newCard = InstantiateActivityCard(configurationContainer, activityVM.activity, ViewInstantiator, null);
                // Assumes the card's fourth child holds a Text, which receives the session ID.
                newCard.GetChild(3).GetComponent<Text>().text = activityVM.sessionID;
            }
            // The fitter is turned off so it does not overwrite the height set explicitly below.
            configurationContainer.GetComponent<ContentSizeFitter>().enabled = false;
            var newSize = configurationContainer.sizeDelta;
            newSize.y = GetConfigurationHeight(configurationContainer);
            configurationContainer.sizeDelta = newSize;
        }
        
        private void Toggle(bool toOpen, RectTransform configurationContainer, RectTransform toggler, IGrouping<string, ActivityViewInfo> themeGroup)
        {
            // Cards are built only on first open and destroyed on close, so a closed group holds
            // no card objects.
            if(toOpen && configurationContainer.childCount == 0)
            {
                FillActivity(configurationContainer, themeGroup);
            }
            else if (!toOpen && configurationContainer.childCount > 0)
            {
                configurationContainer.DestroyChildren(0);
            }
            configurationContainer.gameObject.SetActive(toOpen);
            // The arrow points down (minus 90 degrees) when open and returns to its default
            // rotation when closed.
            toggler.rotation = toOpen ? Quaternion.Euler(0, 0, -90.0f) : Quaternion.identity;
            
            // Forces the canvas and every parent layout group to recalculate now, so the list
            // height reflects the change in the same frame.
            Canvas.ForceUpdateCanvases();
            configurationContainer.GetComponent<LayoutGroup>().SetLayoutVertical();
            foreach(var layout in configurationContainer.GetComponentsInParent<LayoutGroup>()) 
                layout.SetLayoutVertical();
                
            ViewInstantiator.MainContainer.GetComponent<ContentSizeFitter>().enabled = true;
        }
        
        private float GetConfigurationHeight(RectTransform configurationContainer)
        {   
            var gridLayout = configurationContainer.GetComponent<GridLayoutGroup>();
            // Rounds the row count up. For example, 7 cards with 3 columns gives 7/3 = 2 rows, and
            // since 2*3 < 7 it becomes 3 rows.
            int maxLines = configurationContainer.childCount / gridLayout.constraintCount;
            if (maxLines * gridLayout.constraintCount < configurationContainer.childCount)
                maxLines += 1;
            // With cell height 100, spacing 10 and padding 5+5, three rows give 300 + 20 + 10 =
            // 330. With no children the result is the padding minus one spacing.
            return gridLayout.cellSize.y * maxLines + (maxLines - 1) * gridLayout.spacing.y + gridLayout.padding.top + gridLayout.padding.bottom;
        }
    }
}
