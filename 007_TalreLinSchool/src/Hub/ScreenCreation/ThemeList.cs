/*
 * Builds the scrollable list of collapsible themes, each a header above a container of session
 * cards. Create wires each header's EventTrigger to open or close its container and then applies
 * the stored toggle state; opening fills the container with sessions and activity cards, and
 * closing destroys them. Because the ContentSizeFitters are switched off, heights are computed by
 * hand from grid and layout settings and written into sizeDelta, then layout groups and the main
 * fitter are forced to refresh. A coroutine re-measures each session title after a frame and
 * redoes the sizes when its line estimate was off.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Core.Curriculum;
using TalreLin.School.Core.Curriculum;
using TalreLin.School.Core.Progression;
using TalreLin.School.Hub.Completion;
using TalreLin.School.Utilities;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TalreLin.School.Hub.ScreenCreation

{
    /// <summary>
    /// This class create all container and background component to draw the different session.  
    /// </summary>
    public class ThemeList : ScreenBuilderBase
    {
        private readonly HubConfig hubConfig;
        private readonly Func<ISessionInfo, Action> OnClick;
        private readonly Action<int> OnToggle;
        private readonly Func<int, bool> GetToggleState;
        /// <summary>
        /// Holds the first header's EventTrigger so FillTheme can start coroutines; Create assigns
        /// it before the first Toggle, which may call FillTheme.
        /// </summary>
        private MonoBehaviour coroutineCaller;

        public ThemeList(
            ActivityViewManager activityViewManager,
            IViewInstantiator viewInstantiator,
            HubPresset presets,
            HubConfig hubConfig,
            StatusInfo.FromPath screenType,
            Action OnExit,
            Func<ISessionInfo, Action> OnClick,
            Action<int> OnToggle,
            Func<int, bool> GetToggleState) : base(activityViewManager, viewInstantiator, presets, screenType, OnExit)
        {
            this.hubConfig = hubConfig;
            this.OnClick = OnClick;
            this.OnToggle = OnToggle;
            this.GetToggleState = GetToggleState;
        }

        /// <summary>
        /// Create the sub container of the given theme.
        /// </summary>        
        public void Create(List<ThemeAggregatedInfo> themeList)
        {
            ViewInstantiator.Clear(false);

            foreach (var theme in themeList)
            {
                var themeContainer = ViewInstantiator.AddContainer(presets.mainContainerPrefabForSession, theme.name, theme.id);
                themeContainer.parent.GetChild(0).GetChild(0).GetChild(0).GetComponent<RectTransform>().gameObject.SetActive(true);
                themeContainer.name = "Container " + theme.id;

                // Captured by the toggle callback below and used as the key for both OnToggle and
                // GetToggleState.
                int themeSlotIdx = theme.accumulatedThemeIdx;
                var eventTrigger = themeContainer.parent.GetChild(0).GetComponent<EventTrigger>();
                coroutineCaller = coroutineCaller ?? eventTrigger;
                var toggler = eventTrigger.transform.GetChild(1).GetChild(1).GetComponent<RectTransform>();

                // Need to avoid mutating theme in the event of toggling.
                var encapsulatedTheme = theme;
                if (eventTrigger != null)
                {
                    eventTrigger.MakeScrollableButtonInScrollRect(
                        ViewInstantiator.ScrollRectComponent,
                        () => { return true; },
                        () =>
                        {
                            // OnToggle is told about the slot before the section flips; the new
                            // state is the inverse of whether the container is active now.
                            OnToggle.Invoke(themeSlotIdx);
                            Toggle(!themeContainer.gameObject.activeSelf, themeContainer, toggler, encapsulatedTheme);
                        }
                    );
                }


                // The fitters are turned off so the heights Toggle writes into sizeDelta are not
                // overwritten by layout.
                themeContainer.GetComponent<ContentSizeFitter>().enabled = false;
                themeContainer.parent.GetComponent<ContentSizeFitter>().enabled = false;

                // Applies the saved state; a theme saved as closed is not filled until a header
                // click opens it.
                Toggle(GetToggleState.Invoke(themeSlotIdx), themeContainer, toggler, theme);


            }
        }


        /// <summary>
        /// Adds one titled grid per session. Basic and Intermediate activities get small cards,
        /// with a single separator inserted before the first Intermediate card; activities of any
        /// other type are left out.
        /// </summary>
        private void FillTheme(RectTransform themeContainer, ThemeAggregatedInfo theme)
        {
            foreach (var session in theme.aggregatedSessions)
            {

                var sessionRoot = ViewInstantiator.AddSubContainer(presets.sessionWithTitlePrefab, themeContainer, session.sessionInfo.GetHumanName(hubConfig));
                sessionRoot.name = session.sessionInfo.GetHumanName(hubConfig);
                sessionRoot.GetChild(1).GetComponent<Text>().text = HubLocalizationUtility.GetSessionTitle(session.sessionInfo.Name);


                // Runs on the borrowed MonoBehaviour, because the title's measured height is read
                // only after a frame has passed.
                coroutineCaller.StartCoroutine(FixGridWthTitle(sessionRoot, themeContainer));


                bool intermediateCardAlreadySplit = false;
                foreach (var activity in session.sessionInfo.Activities)
                {
                    if (activity.AdvancementType == ActivityAdvancementType.Basic)
                    {
                        InstantiateSmallActivityCard(sessionRoot, activity, ViewInstantiator);
                    }
                    else if (activity.AdvancementType == ActivityAdvancementType.Intermediate)
                    {
                        if (!intermediateCardAlreadySplit)
                        {
                            UnityEngine.Object.Instantiate(presets.cardSeparator.transform.GetChild(0).gameObject, sessionRoot);
                            intermediateCardAlreadySplit = true;
                        }

                        InstantiateSmallActivityCard(sessionRoot, activity, ViewInstantiator);
                    }
                }

                var eventTrigger = sessionRoot.GetComponent<EventTrigger>();

                if (eventTrigger != null)
                {
                    // OnClick is invoked now, at build time, and the Action it returns runs on
                    // each click.
                    eventTrigger.MakeScrollableButtonInScrollRect(ViewInstantiator.ScrollRectComponent,
                        () => { return true; },
                        OnClick(session.sessionInfo)
                    );
                }

                // The height is set by hand after all cards are added, because the child count
                // drives the row count in GetSessionHeight.
                sessionRoot.GetComponent<ContentSizeFitter>().enabled = false;
                var sizeDelta = sessionRoot.sizeDelta;
                sizeDelta.y = GetSessionHeight(sessionRoot);
                sessionRoot.sizeDelta = sizeDelta;
            }
        }

        /// <summary>
        /// Opening fills only an empty container and closing clears only a filled one, so a
        /// repeated call with the same state does not rebuild anything.
        /// </summary>
        private void Toggle(bool toOpen, RectTransform themeContainer, RectTransform toggler, ThemeAggregatedInfo themeAggregatedInfo)
        {
            if (toOpen && themeContainer.childCount == 0)
            {
                FillTheme(themeContainer, themeAggregatedInfo);
            }
            else if (!toOpen && themeContainer.childCount > 0)
            {
                themeContainer.DestroyChildren(0);
            }

            var container = themeContainer.gameObject;
            container.SetActive(toOpen);
            // When closed, the content height is 0 and the section shrinks to its header height;
            // when open, the container takes the summed session heights and the section adds the
            // header height on top.
            float titleHeight = GetThemeTitleHeight(themeContainer);
            float themeTotalHeight = GetThemeContentHeight(themeContainer, toOpen);
            var containerSizeDelta = themeContainer.sizeDelta;
            containerSizeDelta.y = themeTotalHeight;
            themeContainer.sizeDelta = containerSizeDelta;
            var theme = themeContainer.parent as RectTransform;
            var themeSizeDelta = theme.sizeDelta;
            themeSizeDelta.y = titleHeight + themeTotalHeight;
            theme.sizeDelta = themeSizeDelta;


            if (toOpen)
            {
                // The toggler turns -90 degrees around z while open and resets when closed; an
                // Image reached through the toggler's fourth ancestor switches between the two
                // preset shadow colors.
                toggler.rotation = Quaternion.Euler(0, 0, -90);
                toggler.parent.parent.parent.parent.GetChild(0).GetChild(0).GetComponent<Image>().color = presets.shadowSession;
            }
            else
            {
                toggler.rotation = Quaternion.identity;
                toggler.parent.parent.parent.parent.GetChild(0).GetChild(0).GetComponent<Image>().color = presets.shadowTitle;
            }

            container.SetActive(toOpen);

            // Canvases are rebuilt first so the vertical layout pass below sees the new sizes.
            // Then each enclosing layout group is laid out again, and the main fitter is switched
            // off and on to recompute the scroll content.
            Canvas.ForceUpdateCanvases();

            themeContainer.GetComponent<LayoutGroup>().SetLayoutVertical();

            foreach (var layoutGroup in themeContainer.GetComponentsInParent<LayoutGroup>())
            {
                layoutGroup.SetLayoutVertical();
            }

            var sf = ViewInstantiator.MainContainer.GetComponent<ContentSizeFitter>();
            sf.enabled = false;
            sf.enabled = true;

            

        }

        /// <summary>
        /// Estimates the title's line count from its length and sets the grid's top padding, then
        /// measures the preferred height after a frame. A 90-character title gives 90/43 ≈ 2.09, so
        /// 3 lines and padding 111. If the measured height is 70, then 70/34 ≈ 2.06 also gives 3
        /// and the coroutine ends; otherwise the padding and every enclosing height are recomputed.
        /// </summary>
        private IEnumerator FixGridWthTitle(RectTransform session, RectTransform themeContainer)
        {
            var title = session.GetChild(1) as RectTransform;

            float titleCount = title.GetComponent<Text>().text.Length / 43f;
            int count = (int)titleCount + 1;

            var layout = session.GetComponent<GridLayoutGroup>();
            var padding = layout.padding;
            padding.top = 37 * count;
            layout.padding = padding;

            yield return new WaitForEndOfFrame();

            titleCount = LayoutUtility.GetPreferredHeight(title) / 34f;
            int countTest = (int)titleCount + 1;
            if (countTest == count)
            {
                yield break;
            }

            padding.top = 37 * countTest;
            layout.padding = padding;

            session.GetComponent<ContentSizeFitter>().enabled = false;
            var sizeDelta = session.sizeDelta;
            sizeDelta.y = GetSessionHeight(session);
            session.sizeDelta = sizeDelta;

            // Repeats the sizing and refresh done in Toggle, treating the theme as open.
            float titleHeight = GetThemeTitleHeight(themeContainer);
            float themeTotalHeight = GetThemeContentHeight(themeContainer, true);
            var containerSizeDelta = themeContainer.sizeDelta;
            containerSizeDelta.y = themeTotalHeight;
            themeContainer.sizeDelta = containerSizeDelta;
            var theme = themeContainer.parent as RectTransform;
            var themeSizeDelta = theme.sizeDelta;
            themeSizeDelta.y = titleHeight + themeTotalHeight;
            theme.sizeDelta = themeSizeDelta;

            Canvas.ForceUpdateCanvases();

            themeContainer.GetComponent<LayoutGroup>().SetLayoutVertical();

            foreach (var layoutGroup in themeContainer.GetComponentsInParent<LayoutGroup>())
            {
                layoutGroup.SetLayoutVertical();
            }

            var sf = ViewInstantiator.MainContainer.GetComponent<ContentSizeFitter>();
            sf.enabled = false;
            sf.enabled = true;
        }

        /// <summary>
        /// Counts rows of 12 over all but two children, adds the top and bottom padding plus one
        /// unit per child, and returns no less than 78. With 15 children, cell height 100, spacing
        /// 10 and padding 50+20, lines = 12/12+1 = 2 and the height is 70+15+200+10 = 295. With
        /// fewer than 3 children, the negative quotient truncates to 0, giving 1 line.
        /// </summary>
        private float GetSessionHeight(RectTransform session)
        {
            var layout = session.GetComponent<GridLayoutGroup>();
            int lines = (layout.transform.childCount - 2 - 1) / 12 + 1;
            return Mathf.Max(layout.padding.top + layout.padding.bottom + layout.transform.childCount +
                (lines * layout.cellSize.y) + (lines - 1) * layout.spacing.y, 78f);
        }

        /// <summary>
        /// Sums the session heights plus the vertical spacing between sessions; three sessions of
        /// 200 with spacing 10 give 620. A closed theme returns 0.
        /// </summary>
        private float GetThemeContentHeight(RectTransform theme, bool opened)
        {
            float themeContentHeight = 0;

            if (opened)
            {
                foreach (RectTransform session in theme)
                {
                    themeContentHeight += GetSessionHeight(session);
                }

                themeContentHeight += theme.GetComponent<VerticalLayoutGroup>().spacing * (theme.childCount - 1);
            }

            return themeContentHeight;
        }

        /// <summary>
        /// Uses the height of the container's first sibling, the object that carries the header's
        /// EventTrigger.
        /// </summary>
        private float GetThemeTitleHeight(RectTransform theme)
        {
            return (theme.parent.GetChild(0) as RectTransform).sizeDelta.y;
        }
    }
}
