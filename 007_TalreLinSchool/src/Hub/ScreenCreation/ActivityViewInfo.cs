/*
 * Holds an activity together with a session ID and a tool string that
 * HubLocalizationUtility.GetDefaultActivity derives from the activity's name.
 */
using System;
using TalreLin.School.Core.Curriculum;
using Zenject;
using Object = UnityEngine.Object;

namespace TalreLin.School.Hub.ScreenCreation
{
    public class ActivityViewInfo
    {
        public readonly IActivityInfo activity;
        public readonly string          tool;
        public readonly string          sessionID;

        public ActivityViewInfo(IActivityInfo activity, string sessionID)
        {
            this.activity  = activity;
            this.sessionID = sessionID;
            // Computed once here, so a later change to the activity's name does not update tool.
            tool           = HubLocalizationUtility.GetDefaultActivity(activity.Name);
        }
    }
}
