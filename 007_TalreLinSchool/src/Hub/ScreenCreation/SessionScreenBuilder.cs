/*
 * Builds a flat screen of full-size activity cards. Create clears the main container and adds one
 * card per activity, in the order given. Initialize stores the session that the screen belongs to.
 */
using System;
using System.Collections.Generic;
using TalreLin.School.Core.Curriculum;
using TalreLin.School.Core.Progression;

namespace TalreLin.School.Hub.ScreenCreation
{
    public class SessionScreenBuilder : ScreenBuilderBase
    {
        private ISessionInfo sessionInfo;
        
        public SessionScreenBuilder(ActivityViewManager activityViewManager, IViewInstantiator viewInstantiator,
            HubPresset presets, StatusInfo.FromPath screenType = StatusInfo.FromPath.LikeOldPath, Action OnExit = null) : 
            base(activityViewManager, viewInstantiator, presets, screenType, OnExit) { }

        public void Initialize(ISessionInfo sessionInfo)
        {
            this.sessionInfo = sessionInfo;
        }
        
        public void Create(IEnumerable<IActivityInfo> activities)
        {
            // With SimpleViewInstantiator, false destroys every child, including the first, even
            // when a title bar exists.
            ViewInstantiator.Clear(false);
            foreach (var activityInfo in activities)
            {
                // A null configurator callback means the cards get only the base setup from
                // InstantiateActivityCard.
                InstantiateActivityCard(ViewInstantiator.MainContainer, activityInfo, ViewInstantiator, null);
            }
        }
    }
}
