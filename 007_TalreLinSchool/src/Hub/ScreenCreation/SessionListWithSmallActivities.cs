/*
 * Builds a session list grouped by theme, with small activity cards inside each session. Create
 * clears the view, adds one container per theme and one sub-container per session. Outside teacher
 * mode, runs of hidden sessions collapse into a single placeholder. In teacher mode, sessions with
 * no trackable basic activities get the placeholder instead. Visible sessions get their basic
 * cards, then a separator and their intermediate cards. Each session with an EventTrigger gets a
 * click action from the OnClick factory, and the last session of a theme gets its bottom edge and
 * shadow adjusted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalreLin.AccountServices.TeacherAccess;
using TalreLin.School.Core.Curriculum;
using TalreLin.School.Core.Progression;
using TalreLin.School.Utilities;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

namespace TalreLin.School.Hub.ScreenCreation
{
    public class SessionListWithSmallActivities : ScreenBuilderBase
    {
        /// <summary>
        /// Called on each visible session container right after it is named and before any cards
        /// are added to it.
        /// </summary>
        private readonly Action<RectTransform, ISessionInfo>  CustomFix;
        /// <summary>
        /// Called once per clickable session with the current addedHidden flag and the session, and
        /// returns the action bound to that session's click.
        /// </summary>
        private readonly Func<bool, ISessionInfo, Action>     OnClick;
        private readonly TeacherMode                          teacherMode;
        
        public SessionListWithSmallActivities(
            ActivityViewManager    activityViewManager,
            IViewInstantiator      viewInstantiator,
            HubPresset             presets,
            StatusInfo.FromPath    screenType,
            Action                 OnExit,
            Action<RectTransform, ISessionInfo>  CustomFix,
            Func<bool, ISessionInfo, Action>     OnClick,
            TeacherMode                          teacherMode
        ) : base(activityViewManager, viewInstantiator, presets, screenType, OnExit)
        {
            this.CustomFix    = CustomFix;
            this.OnClick      = OnClick;
            this.teacherMode  = teacherMode;
        }
        
        public void Create(List<ThemeAggregatedInfo> themes)
        {
            // Passing true keeps the first child when a title bar is present, so the title
            // survives the rebuild.
            ViewInstantiator.Clear(true);
            foreach(var theme in themes)
            {
                var themeOutsideContainer = ViewInstantiator.AddContainer(presets.mainContainerPrefabForSession, theme.name, theme.id);
                // These fixed child paths reach into the theme container prefab's hierarchy, so
                // they break if that prefab's layout changes.
                themeOutsideContainer.parent.GetChild(0).GetChild(1).GetChild(1).gameObject.SetActive(false);
                themeOutsideContainer.parent.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(false);
                // Tracks whether a hidden-session placeholder already stands for the current run
                // of hidden sessions.
                var addedHidden = false;
                RectTransform lastSessionCreated = null;
                foreach (var sessionAggregatedInfo in theme.aggregatedSessions)
                {
                    // Resets the flag at a session whose Index is 0. Within a theme the flag
                    // otherwise carries across sessions until a visible session clears it.
                    addedHidden &= sessionAggregatedInfo.sessionInfo.Index != 0;

                    RectTransform sessionContainer = null;

                    if (sessionAggregatedInfo.isHidden && !teacherMode.Active)
                    {
                        // Later hidden sessions in the same run add nothing. For example, hidden,
                        // hidden, visible, hidden gives placeholder, visible card, placeholder.
                        // The continue also skips the click wiring and leaves lastSessionCreated
                        // unchanged.
                        if (addedHidden) continue;
                        addedHidden = true;
                        sessionContainer = ViewInstantiator.AddSubContainer(presets.hiddenSession, themeOutsideContainer, string.Empty);
                        sessionContainer.name = "Hidden Session " + sessionAggregatedInfo.sessionInfo.GetHumanIndexPath() + "...";
                    }
                    else if (teacherMode.Active && !sessionAggregatedInfo.sessionInfo.Activities.Any(
                                 activity => activity.IsTrackable() && activity.AdvancementType == ActivityAdvancementType.Basic))
                    {
                        sessionContainer = ViewInstantiator.AddSubContainer(presets.hiddenSession, themeOutsideContainer, string.Empty);
                        sessionContainer.name = "No Trackable Activities " + sessionAggregatedInfo.sessionInfo.GetHumanIndexPath();
                    }
                    else
                    {
                        // A visible session ends any hidden run, so the next hidden session gets
                        // its own placeholder.
                        addedHidden = false;
                        sessionContainer = ViewInstantiator.AddSubContainer(presets.sessionStarPrefabForSession, themeOutsideContainer, sessionAggregatedInfo.sessionInfo.GetGlobalIndex().ToString());
                        sessionContainer.name = sessionAggregatedInfo.sessionInfo.GetHumanIndexPath();
                        CustomFix?.Invoke(sessionContainer, sessionAggregatedInfo.sessionInfo);

                        var hasAdded = false;
                        int sessionIndex = 0;
                        // Basic activities go first, in list order, so they always come before the
                        // separator and the intermediate cards.
                        foreach (var activityInfo in sessionAggregatedInfo.sessionInfo.Activities)
                        {
                            if (activityInfo.IsTrackable() && activityInfo.AdvancementType == ActivityAdvancementType.Basic) {
                               
                                sessionIndex += 1;
                                InstantiateSmallActivityCard(sessionContainer, activityInfo, ViewInstantiator, true, 
                                configurator => {});
                            }
                        }
                        foreach (var activityInfo in sessionAggregatedInfo.sessionInfo.Activities)
                        {
                            if (activityInfo.IsTrackable() && activityInfo.AdvancementType == ActivityAdvancementType.Intermediate)
                            {
                                // The separator is added at most once per session, and only if
                                // there is at least one trackable intermediate activity.
                                if (!hasAdded) {
                                    GameObject.Instantiate(presets.cardSeparator, sessionContainer);        
                                    hasAdded = true;
                                }
                                // Locked intermediate activities still take a slot, as a hidden
                                // card, unless teacher mode shows them.
                                if (sessionAggregatedInfo.isAdvancedUnlocked || teacherMode.Active) {
                                    sessionIndex += 1;
                                    InstantiateSmallActivityCard(sessionContainer, activityInfo, ViewInstantiator, true, 
                                    configurator => {});
                                } else {
                                    GameObject.Instantiate(presets.smallCardHiddenPrefab, sessionContainer);    
                                }
                            }
                        }
                    }

                    var eventTrigger = sessionContainer.GetComponent<EventTrigger>();
                    if (eventTrigger != null)
                    {
                        // The same action is used for the scroll-aware click and for the
                        // ActionComponent, so both ways of triggering the session behave the same.
                        var OnSessionClick = OnClick(addedHidden, sessionAggregatedInfo.sessionInfo);
                        eventTrigger.MakeScrollableButtonInScrollRect(ViewInstantiator.ScrollRectComponent, () => true,OnSessionClick);
                        sessionContainer.gameObject.AddComponent<ActionComponent>().action = OnSessionClick;
                    }
                    lastSessionCreated = sessionContainer;
                }

                if(lastSessionCreated != null)
                {
                    // Assumes the last session's first child is its background. Zeroing the bottom
                    // offset stretches it to the container's bottom edge.
                    var lastSessionBackground =  lastSessionCreated.GetChild(0) as RectTransform;
                    lastSessionBackground.offsetMin = new Vector2(lastSessionBackground.offsetMin.x, 0.0f);
                    // Walks up three levels from the session to the theme's outer container and
                    // tints its shadow image.
                    lastSessionCreated.parent.parent.parent.GetChild(0).GetChild(0).GetComponent<Image>().color = presets.shadowSession;
                }
            }
        }
    }
}
