using TalreLin.School.Core.Curriculum;
using TalreLin.School.Core.Progression;
using TalreLin.School.Hub.Customizable;
using TalreLin.School.Hub.Navigation;
using TalreLin.School.Hub.ScreenCreation;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TalreLin.School.Hub
{
    /// <summary>
    /// The hub's controller: on start it closes the activity the profile comes back from, sets up the session screens
    /// with the product's hub config and opens the session last opened (the first one at the first launch), and it
    /// shows the profile's star count.
    /// </summary>
    public class HubManager : MonoBehaviour
    {
        [SerializeField] private SessionHubManager sessionHubManager;
        [SerializeField] private NavigationAnimationManager navigator;
        [SerializeField] private GameObject sessionListHeader;
        [SerializeField] private TitleBar titleBar;
        [SerializeField] private GameObject magnifier;
        [SerializeField] private Text starAmount;

        [Inject] private HubConfig hubConfig;
        [Inject] private ScriptableCurriculum curriculum;
        [Inject] private StatusManager status;
        [Inject] private HubManagerInfo hubManagerInfo;

        void Start()
        {
            hubManagerInfo.m_SceneHubHasBeenStarted = true;
            var statusInfo = status.Status;
            if (statusInfo.InActivity)
            {
                statusInfo.CloseActivity();
                status.SaveStatus();
            }

            sessionHubManager.Initialize(hubConfig, sessionListHeader, () => magnifier.SetActive(true), titleBar);
            sessionHubManager.UnlockIntermediateSessionEvent += navigator.UnlockIntermediateSession;

            ISessionInfo session = curriculum.Chapters[statusInfo.lastOpenedChapterID].Themes[statusInfo.lastOpenedThemeInChapterID]
                .Sessions[statusInfo.lastOpenedSessionInThemeID];
            navigator.ChangeScreen(ScreenType.SessionBasic, -1, () =>
            {
                sessionHubManager.ConstructSession(session, statusInfo.path);
                sessionHubManager.CheckIntermediateAccess(statusInfo, session);
            });
        }

        public void RefreshStarAmount()
        {
            starAmount.text = status.Status.ActivityStarCount.ToString();
        }
    }
}
