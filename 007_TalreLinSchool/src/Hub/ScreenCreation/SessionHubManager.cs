/*
 * Builds and drives the hub's session screens: two click triggers open a list of started sessions
 * or a teacher list of all themes, and picking a session fills a session screen with its basic and
 * intermediate activities. Initialize must run first; it stores the config, wires teacher-mode
 * changes, creates four view instantiators and passes them to InitScreens, which creates the two
 * session builders and both lists and then registers the triggers. Opening a session, whether from
 * a list or through the left and right links, calls ConstructSession and then
 * CheckIntermediateAccess. These record the session in the shared status object, rebuild both
 * activity panels and decide whether the intermediate panel is shown and unlocked.
 * SessionAggregatedInfo and ThemeAggregatedInfo are the per-session and per-theme snapshots that
 * the lists are built from.
 */
namespace TalreLin.School.Hub.ScreenCreation
{
    using Core.Curriculum;
    using Core.Progression;
    using TalreLin.School.Hub.Customizable;
    using TalreLin.School.Hub.Navigation;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using UI;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;
    using Utilities;

    /// <summary>
    /// Screen controller whose state is the last opened session plus the builders and lists created
    /// in InitScreens; list and link clicks lead back into ConstructSession.
    /// </summary>
    public class SessionHubManager : ScreenViewList
    {
        public delegate void Callback();
        /// <summary>
        /// Carries a navigation callback, so a list click can hand its session-building work to
        /// navigator.ChangeScreen as that call's callback.
        /// </summary>
        public delegate void CallbackWithCallBack(NavigationAnimationManager.Callback _callback);

        HubConfig                       hubConfig;

        [SerializeField] private EventTrigger           sessionListTrigger;
        [SerializeField] private EventTrigger           themeListTrigger;

        [Header("SessionScreen")]
        [SerializeField] private RectTransform          contentBasic;
        [SerializeField] private ScrollRect             contentBasicScrollRect;

        [SerializeField] private RectTransform          contentIntermediate;
        [SerializeField] private ScrollRect             contentIntermediateScrollRect;

        [SerializeField] private GameObject             intermediateAccess;
        [SerializeField] private Button                 navigateLeft;
        [SerializeField] private Button                 navigateRight;
        [SerializeField] private Image                  ShowCurrentSession;
        /// <summary>
        /// Read by both ShowCurrentSession visibility checks, and each of them also requires
        /// teacher mode.
        /// </summary>
        bool                                            displayCurrentSession;

        [Header("Sessions List")]
        [SerializeField] private RectTransform          startedSessionListContainer;

        [Header("Report")]
        [SerializeField] private RectTransform          reportContainer;
        [SerializeField] private ScrollRect             reportScrollRect;
        [SerializeField] private Text                   reportTitle;
        [SerializeField] private Text                   reportCode;
        
        [Header("Themes List")]
        [SerializeField] private RectTransform          themesListContainer;
        [SerializeField] private ScrollRect             themesListScrollRect;

        event Action                                    OnMagnifierRequested;

        /// <summary>
        /// Makes ConstructAllSessionList build the theme list once; nothing shown resets it, so
        /// later calls return early and keep the existing views.
        /// </summary>
        bool                                            constructedThemeList;

        /// <summary>
        /// Raised by CheckIntermediateAccess only when the session has intermediate activities and
        /// either enough stars were earned or teacher mode is on.
        /// </summary>
        public event Callback                           UnlockIntermediateSessionEvent;
        /// <summary>
        /// Subscribed to navigator.RelockIntermediateSession in Initialize and fired at the start
        /// of every CheckIntermediateAccess, so the intermediate panel is relocked before access is
        /// re-evaluated.
        /// </summary>
        event Callback                                  LockIntermediateSessionEvent;
        /// <summary>
        /// Its single subscriber, added in InitTriggers, switches to the SessionBasic screen and
        /// passes the given callback along.
        /// </summary>
        event CallbackWithCallBack                      OpenSessionListEvent;

        SessionScreenBuilder                            sessionScreenBuilder;
        SessionScreenBuilder                            sessionScreenBuilderIntermediate;
        SessionListWithSmallActivities                  startedSessionList;
        ThemeList                                       allSessionList;
        /// <summary>
        /// Set by ConfigureNavigationLink; it stays null until a session is opened, which is why
        /// the teacher-mode handler reads it with ?.
        /// </summary>
        ISessionInfo                                    session;

        /// <summary>
        /// Must be called before any other public method, because every builder, list and trigger
        /// used later is created from here.
        /// </summary>
        public void Initialize(HubConfig config, GameObject _sessionListHeader, Action _OnMagnifierRequested, ITitleBar _titleBarLinker)
        {
            hubConfig = config;
            LockIntermediateSessionEvent += navigator.RelockIntermediateSession;

            // The started-sessions entry appears only when the config enables it and the status
            // shows at least one launched quiz or sandbox.
            sessionListTrigger.gameObject.SetActive(config.displayStartedAtLevel && 
                (status.Status.launchedOneQuiz || status.Status.launchedOneSandbox)
            );
            themeListTrigger.gameObject.SetActive(teacherMode.Active && config.ShowProfThemes);

            OnMagnifierRequested += _OnMagnifierRequested;


            // The header prefab is stretched over the started-list container, and its ITitleBar is
            // given the level sprites and later becomes the title bar of the started list's
            // instantiator.
            GameObject headerLinker = instantiator.InstantiatePrefab(_sessionListHeader);
            RectTransform sessionListInstance = headerLinker.AddRectransform(startedSessionListContainer, RectTransformAnchorPosition.FullStretch);
            ITitleBar titleBarLinker = sessionListInstance.GetComponent<ITitleBar>();
            titleBarLinker.Init(config.startedAtLevelSprites);

            // Runs on each teacher-mode change and re-applies every visibility rule that depends
            // on the mode, using the stored session for the navigation links.
            addedOnProfModChange = activated => {
                themeListTrigger.gameObject.SetActive(activated && config.ShowProfThemes);

                startedSessionListContainer.DestroyChildren(1);

                // Before any session is opened, session is null, the ?. yields null and both links
                // stay hidden.
                navigateLeft.gameObject.SetActive(activated && session?.GetPrevious() != null);
                navigateRight.gameObject.SetActive(activated && session?.GetNext() != null);

                ShowCurrentSession.gameObject.SetActive(displayCurrentSession & activated);
            };

            teacherMode.onTeacherModeChanged += addedOnProfModChange;

            // The two session panels use flat instantiators and the two lists use hierarchical
            // ones; only the basic panel and the started list get a title bar.
            IViewInstantiator basic = new SimpleViewInstantiator();
            IViewInstantiator intermediate = new SimpleViewInstantiator();
            IViewInstantiator started = new HierarchicalViewInstantiator(true);
            IViewInstantiator allSessions = new HierarchicalViewInstantiator(true);
            basic.Init(instantiator, contentBasic, contentBasicScrollRect, _titleBarLinker);
            intermediate.Init(instantiator, contentIntermediate, contentIntermediateScrollRect, null);
            started.Init(instantiator, startedSessionListContainer, startedSessionListScrollRect, titleBarLinker);
            allSessions.Init(instantiator, themesListContainer, themesListScrollRect, null);

            InitScreens(basic, intermediate, started, allSessions, config);
        }

        void InitScreens(IViewInstantiator sessionBasic, IViewInstantiator sessionIntermediate, IViewInstantiator startedSessionList, IViewInstantiator allSessionList, HubConfig config)
        {
            sessionScreenBuilder = new SessionScreenBuilder(activityManager, sessionBasic, settings);
            sessionScreenBuilderIntermediate = new SessionScreenBuilder(activityManager, sessionIntermediate, settings);

            // The ThemeList receives a scroll-saving action and a factory that turns each session
            // into a click action; that action navigates first and then builds the session,
            // recorded with the AllSessionList path. The theme toggles are stored in status.
            this.allSessionList = new ThemeList(activityManager, 
                allSessionList, 
                settings, 
                hubConfig, 
                StatusInfo.FromPath.AllSessionList,
                () => status.AllSessionListScroll = themesListScrollRect.verticalNormalizedPosition, 
                sessionInfo 
                    => () => OpenSessionListEvent(() => { ConstructSession(sessionInfo, StatusInfo.FromPath.AllSessionList); CheckIntermediateAccess(status.Status, sessionInfo); }),
                toggleID => status.ToggleTheme(toggleID),
                toggleID => status.GetToggleThemeState(toggleID)
            );

            // The started list gets the same kind of factory, plus a hook that rewrites each
            // session row's labels according to mode and config.
            this.startedSessionList = new SessionListWithSmallActivities(activityManager,
                startedSessionList,
                settings,
                StatusInfo.FromPath.StartedSessionList,
                () => status.StartedSessionListScroll = startedSessionListScrollRect.verticalNormalizedPosition,
                (sessionTrans, sessionInfo) => { 
                    // Modify name on sessionList on Prof mode
                    if (teacherMode.Active && config.displayBothNamesInSessionList) {
                        // Relies on the row layout, where child 2 of the row's first child holds
                        // the secondary name label; in teacher mode with both names enabled, that
                        // label gets the human-readable name.
                        sessionTrans.GetChild(0).GetChild(2).GetComponent<Text>().text = sessionInfo.GetHumanName(hubConfig);
                    }
                    // Modify session name on Child mode
                    if (!config.childrenSeeSessionNumberFromBeginning) {
                        // When children should not see session numbers, the secondary label is
                        // hidden and the main label at child 0 shows the human-readable name.
                        sessionTrans.GetChild(0).GetChild(2).gameObject.SetActive(false);
                        sessionTrans.GetChild(0).GetChild(0).GetComponent<Text>().text = sessionInfo.GetHumanName(hubConfig);
                    }
                },
                (previousHidden, sessionInfo) => {
                    // A visible session opens normally; for example, a session whose
                    // previousHidden is true gets the magnifier action supplied to Initialize
                    // instead of a navigation action.
                    if (!previousHidden) {
                        return () =>
                        {
                            OpenSessionListEvent(() =>
                            {
                                ConstructSession(sessionInfo, StatusInfo.FromPath.StartedSessionList);
                                CheckIntermediateAccess(status.Status, sessionInfo);
                            });
                        };
                    }

                    // Returns the event's delegate as it is when the list calls this factory;
                    // Initialize subscribed it before InitScreens runs.
                    return OnMagnifierRequested;
                },
                teacherMode
            );

            InitTriggers();
        }

        void InitTriggers()
        {
            EventTrigger.Entry sessionListTriggerEntry = new EventTrigger.Entry();
            sessionListTriggerEntry.eventID = EventTriggerType.PointerClick;
            // The started list is rebuilt from the curriculum on every click, through the callback
            // passed to ChangeScreen.
            sessionListTriggerEntry.callback.AddListener(data => { navigator.ChangeScreen(ScreenType.StartedSessions, -1, ConstructAllSessionListAccording); });
            sessionListTrigger.triggers.Add(sessionListTriggerEntry);

            EventTrigger.Entry teacherThemeListTriggerEntry = new EventTrigger.Entry();
            teacherThemeListTriggerEntry.eventID = EventTriggerType.PointerClick;
            // The all-themes screen uses ConstructAllSessionList, so its views are built on the
            // first click only.
            teacherThemeListTriggerEntry.callback.AddListener(data => { navigator.ChangeScreen(ScreenType.AllSessions, -1, ConstructAllSessionList); });
            themeListTrigger.triggers.Add(teacherThemeListTriggerEntry);

            OpenSessionListEvent += callback => navigator.ChangeScreen(ScreenType.SessionBasic, -1, callback);
        }

        


        /// <summary>
        /// ConstructSession sets up the links, records the session in status, refreshes the title
        /// and rebuilds both panels, then resets their scroll.
        /// </summary>
        public void ConstructSession(ISessionInfo session, StatusInfo.FromPath _path)
        {
            // Runs first, so the stored session and the link handlers match the session being
            // built.
            ConfigureNavigationLink(session);

            // LikeOldPath comes from the left and right links and keeps the path the current
            // session was opened from; for example, a session opened from AllSessionList and then
            // stepped right still records AllSessionList.
            if (_path == StatusInfo.FromPath.LikeOldPath) {
                _path = status.Status.path;
            }

            status.Status.OpenSession(session, _path);

            // The title is built from the chapter, theme and session indices of the session.
            sessionScreenBuilder.ViewInstantiator.RefreshTitle(session.Theme.Chapter.Index, session.Theme.Index, session.Index);
            sessionScreenBuilder.Initialize(session);

            sessionScreenBuilderIntermediate.Initialize(session);

            // Teachers see every basic activity, while children see the basic activities without
            // Book tools.
            sessionScreenBuilder.Create(
                teacherMode.Active ?
                    session.Activities.Where(a => a.AdvancementType == ActivityAdvancementType.Basic) :
                    session.Activities.Where(a => a.AdvancementType == ActivityAdvancementType.Basic).Where(info => info.ToolType != ActivityToolType.Book)
            );

            // Intermediate activities are built unfiltered; whether the player can reach them is
            // decided by CheckIntermediateAccess.
            sessionScreenBuilderIntermediate.Create(
                session.Activities.Where(a => a.AdvancementType == ActivityAdvancementType.Intermediate)
            );

            // The scroll reset waits for the end of the frame, after the newly created content has
            // been laid out.
            StartCoroutine(ScrollUpInSessionAtEndOfFrame(
                contentBasicScrollRect.GetComponent<ScrollRect>(),
                contentIntermediateScrollRect.GetComponent<ScrollRect>()
            ));
        }

        /// <summary>
        /// The status parameter hides the inherited field; callers pass status.Status. Lock, then
        /// star refresh, then the unlock decision.
        /// </summary>
        public void CheckIntermediateAccess(StatusInfo status, ISessionInfo session)
        {
            LockIntermediateSessionEvent?.Invoke();
            hubManager.RefreshStarAmount();
            // Outside a session it stops after relocking and refreshing stars, and
            // intermediateAccess keeps its previous state.
            if (!status.InSession) return;

            // Teachers count only trackable intermediate activities, while children count all of
            // them.
            int activitiesCount = teacherMode.Active ? 
                session.GetTrackableIntermediateActivities().Count() : 
                session.GetIntermediateActivities().Count();

            intermediateAccess.SetActive(activitiesCount > 0);

            if (activitiesCount > 0 && UnlockIntermediateSessionEvent != null) {
                // Unlock needs a star sum at least equal to the trackable basic count; with 4
                // trackable basics, a sum of 4 unlocks and 3 does not, unless teacher mode is on.
                if (status.CurrentSessionStarSum >= session.GetTrackableBasicActivities().Count() || teacherMode.Active)
                    UnlockIntermediateSessionEvent();
            }
        }

        /// <summary>
        /// Stores the session and rebinds both bottom links and the current-session label to it;
        /// listeners are cleared first so each click fires one handler.
        /// </summary>
        void ConfigureNavigationLink(ISessionInfo sessionInfo)
        {
            session = sessionInfo;

            // Configure bottom session link - left
            navigateLeft.onClick.RemoveAllListeners();
            ISessionInfo previousSession = sessionInfo.GetPrevious();

            if (previousSession != null) {
                // A previous session exists, but the link shows only in teacher mode; the
                // teacher-mode handler toggles it again when the mode changes.
                navigateLeft.gameObject.SetActive(teacherMode.Active);
                navigateLeft.transform.GetChild(0).GetComponent<Text>().text = previousSession.GetHumanName(hubConfig);
                // The click reopens through ConstructSession with LikeOldPath, which calls this
                // method again, so the links then point around the new session.
                navigateLeft.onClick.AddListener(() => {
                    ConstructSession(previousSession, StatusInfo.FromPath.LikeOldPath);
                    CheckIntermediateAccess(status.Status, previousSession);
                });
            } else {
                navigateLeft.gameObject.SetActive(false);
            }

            // Configure bottom session link - right
            navigateRight.onClick.RemoveAllListeners();
            // The right link mirrors the left one, using GetNext.
            ISessionInfo nextSession = sessionInfo.GetNext();

            if (nextSession != null) {
                navigateRight.gameObject.SetActive(teacherMode.Active);
                navigateRight.transform.GetChild(0).GetComponent<Text>().text = nextSession.GetHumanName(hubConfig);
                navigateRight.onClick.AddListener(() => {
                    ConstructSession(nextSession, StatusInfo.FromPath.LikeOldPath);
                    CheckIntermediateAccess(status.Status, nextSession);
                });
            } else {
                navigateRight.gameObject.SetActive(false);
            }

            ShowCurrentSession.gameObject.SetActive(displayCurrentSession && teacherMode.Active);
            ShowCurrentSession.transform.GetChild(0).GetComponent<Text>().text = sessionInfo.GetHumanName(hubConfig);
        }

        /// <summary>
        /// Aggregates every theme of every chapter with default tracking, so books do not count,
        /// rebuilds the started list, then resizes it at end of frame with the saved scroll
        /// position.
        /// </summary>
        public void ConstructAllSessionListAccording()
        {
            List<ThemeAggregatedInfo> themes = new List<ThemeAggregatedInfo>();
            foreach (IChapterInfo chapter in curriculum.Chapters) {
                foreach (IThemeInfo theme in chapter.Themes) {
                    ThemeAggregatedInfo themeAgregatedInfo
                        = new ThemeAggregatedInfo(theme.Name.GetTheme(), theme.GetIndexPath(hubConfig), theme.RootIndex);
                    foreach (ISessionInfo session in theme.Sessions) {
                        themeAgregatedInfo.aggregatedSessions.Add(new SessionAggregatedInfo(session, status.Status, progressionStatusManager));
                    }
                    themes.Add(themeAgregatedInfo);
                }
            }
            startedSessionList.Create(themes);

            StartCoroutine(UpdateResizingAtEndOfFrame(startedSessionListContainer.gameObject, startedSessionListScrollRect, status.StartedSessionListScroll));
        }

        /// <summary>
        /// int.MaxValue means every chapter; any other value indexes curriculum.Chapters directly
        /// and also retitles the list with that chapter.
        /// </summary>
        public void ConstructChapter(int chapterId)
        {
            if (chapterId == int.MaxValue) {
                ConstructAllSessionListAccording();
                // The layout is rebuilt at once so the new rows have their sizes now, instead of
                // at the next layout pass.
                LayoutRebuilder.ForceRebuildLayoutImmediate(startedSessionListContainer);
                return;
            }
            startedSessionList.ViewInstantiator.RefreshTitle(chapterId);
            List<ThemeAggregatedInfo> themes = new List<ThemeAggregatedInfo>();
            foreach (IThemeInfo theme in curriculum.Chapters[chapterId].Themes) {
                ThemeAggregatedInfo themeAgregatedInfo
                    = new ThemeAggregatedInfo(theme.Name.GetTheme(), theme.GetIndexPath(hubConfig), theme.RootIndex);
                foreach (ISessionInfo session in theme.Sessions) {
                    themeAgregatedInfo.aggregatedSessions.Add(new SessionAggregatedInfo(session, status.Status, progressionStatusManager));
                }
                themes.Add(themeAgregatedInfo);
            }
            startedSessionList.Create(themes);

            StartCoroutine(UpdateResizingAtEndOfFrame(startedSessionListContainer.gameObject, startedSessionListScrollRect, status.StartedSessionListScroll));

            LayoutRebuilder.ForceRebuildLayoutImmediate(startedSessionListContainer);
        }

        public void ConstructAllSessionList()
        {
            if (constructedThemeList) {
                return;
            }
            constructedThemeList = true;
            List<ThemeAggregatedInfo> themes = new List<ThemeAggregatedInfo>();
            foreach (IChapterInfo chapter in curriculum.Chapters) {
                foreach (IThemeInfo theme in chapter.Themes) {
                    ThemeAggregatedInfo themeAgregatedInfo
                        = new ThemeAggregatedInfo(theme.Name.GetTheme(), theme.GetIndexPath(hubConfig), theme.RootIndex);
                    foreach (ISessionInfo session in theme.Sessions) {
                        // AlsoBooks lets Book activities count toward completion and visibility in
                        // the teacher theme list.
                        themeAgregatedInfo.aggregatedSessions.Add(
                            new SessionAggregatedInfo(session, status.Status, progressionStatusManager, SessionAggregatedInfo.TrackingMode.AlsoBooks)
                        );
                    }
                    themes.Add(themeAgregatedInfo);
                }
            }
            allSessionList.Create(themes);
            StartCoroutine(UpdateResizingAtEndOfFrame(themesListContainer.gameObject, themesListScrollRect, status.AllSessionListScroll));
        }

        /// <summary>
        /// In a ScrollRect, a vertical normalized position of 1 is the top of the content.
        /// </summary>
        IEnumerator ScrollUpInSessionAtEndOfFrame(ScrollRect scrollBasic, ScrollRect scrollIntermediate)
        {
            // wait until the end of frame to scroll up
            yield return new WaitForEndOfFrame();

            scrollBasic.verticalNormalizedPosition      = 1;
            scrollIntermediate.verticalNormalizedPosition      = 1;
        }
    }

    /// <summary>
    /// Snapshot of one session's visibility and advanced-unlock state, computed once in the
    /// constructor from the status and the progression data.
    /// </summary>
    public class SessionAggregatedInfo
    {
        public readonly ISessionInfo                                    sessionInfo;
        public readonly bool                                            isHidden, isAdvancedUnlocked;

        // Helpers
        readonly IEnumerable<IActivityInfo>                                   trackableBasicActivity;

        public SessionAggregatedInfo(ISessionInfo sessionInfo, StatusInfo status, ProgressionStatusManager progressionStatusManager, 
            TrackingMode trackingMode = TrackingMode.Default)
        {
            this.sessionInfo = sessionInfo;

            // This is a deferred LINQ query, so the Count and Any calls below each re-run the
            // filters over sessionInfo.Activities.
            trackableBasicActivity = sessionInfo.Activities
                .Where(a => a.AdvancementType == ActivityAdvancementType.Basic)
                .Where(activity => activity.IsTrackable() || (trackingMode == TrackingMode.AlsoBooks && activity.ToolType == ActivityToolType.Book));

            int completeActivityNumber = trackableBasicActivity.Count(status.GetActivityComplete);

            // Hidden means no completed trackable basic activity, not the session with theme index
            // 0 and session index 0, not unlocked by digicode, and no recorded progression on any
            // of its trackable basic activities.
            isHidden = completeActivityNumber == 0 &&
                       !(sessionInfo.Theme.Index == 0 && sessionInfo.Index == 0) &&
                       !status.WasSessionUnlockedWithDigicode(sessionInfo) &&
                       !trackableBasicActivity.Any(info => progressionStatusManager.HasProgression(info.FullyQualifiedName()))
                       ;

            // Requires every trackable basic activity to be complete; a session with none is
            // unlocked, since 0 >= 0.
            isAdvancedUnlocked = completeActivityNumber >= trackableBasicActivity.Count();
        }

        /// <summary>
        /// Default counts trackable activities only; AlsoBooks also counts Book tools.
        /// </summary>
        public enum TrackingMode
        {
            Default,
            AlsoBooks
        }
    }

    /// <summary>
    /// Display data for one theme and its aggregated sessions, filled by the list-building methods
    /// of SessionHubManager.
    /// </summary>
    public class ThemeAggregatedInfo
    {
        public readonly string                                          name, id;
        public readonly int                                             accumulatedThemeIdx;
        public readonly List<SessionAggregatedInfo>                     aggregatedSessions = new List<SessionAggregatedInfo>();

        public ThemeAggregatedInfo(string name, string id, int accumulatedThemeIdx)
        {
            this.name                               = name;
            this.id                                 = id;
            this.accumulatedThemeIdx                = accumulatedThemeIdx;
        }

        /// <summary>
        /// Equality ignores name, id and sessions and compares only accumulatedThemeIdx; the exact
        /// type check makes subclass instances unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || obj.GetType() != typeof(ThemeAggregatedInfo)) return false;
            return accumulatedThemeIdx == (obj as ThemeAggregatedInfo).accumulatedThemeIdx;
        }
    }
}
