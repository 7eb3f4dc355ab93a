/*
 * Holds a learner's navigation and progress state: stars earned per activity, the session and
 * activity currently open, where the hub was left (screen, scroll positions, expanded themes and
 * activities, last opened chapter, theme and session), and which sessions were unlocked by
 * digicode. OpenSession, OpenActivity, CloseActivity and CloseSession move it through its open
 * states; an activity is normally opened only inside a session, and closing a session also closes
 * its activity. For persistence, the three dictionaries are flattened into private key/value lists
 * before serialization and rebuilt afterwards, through Unity's callbacks or the matching
 * System.Runtime.Serialization hooks used by Json.NET. Equality and hashing cover the saved
 * fields, not the open session or activity.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using TalreLin.School.Core.Curriculum;
using TalreLin.School.Hub.Navigation;
using Newtonsoft.Json;
using UnityEngine;

#endregion

namespace TalreLin.School.Core.Progression {
    [Serializable]
    public class StatusInfo : ISerializationCallbackReceiver, IEquatable<StatusInfo> {
        /// <summary>
        /// Records which hub list a session or activity was opened from. OpenSession stores it in
        /// path, and OpenActivity uses LikeOldPath as its default and exempts StartedSandboxList
        /// from the session requirement.
        /// </summary>
        public enum FromPath {
            Main,
            StartedSessionList,
            StartedSandboxList,
            AllSandboxInDefaultConfigList,
            AllUsedQuizzesInLDList,
            AllSessionList,
            AllBookInDefaultConfigList,
            Report,

            LikeOldPath,
        }

        public delegate void StatusSessionEvent(ISessionInfo session);

        /// <summary>
        /// Raised by OpenSession when the session reference changes, and by CloseSession with null
        /// when a session was open; handlers see LaunchedSession already updated.
        /// </summary>
        public event StatusSessionEvent onSessionChanged;

        /// <summary>
        /// Sum of every value in ActivityStarMap, so an activity with 3 stars adds 3.
        /// </summary>
        [JsonIgnore]
        public int ActivityStarCount {
            get { return ActivityStarMap.Values.Sum(); }
        }

        /// <summary>
        /// Number of activities with at least one star; a stored 0 does not count.
        /// </summary>
        [JsonIgnore]
        public int ActivityCompleteCount {
            get { return ActivityStarMap.Values.Count(stars => stars >= 1); }
        }

        [JsonIgnore]
        public IActivityInfo CurrentActivity { get; private set; }

        /// <summary>
        /// Stars per activity, keyed by FullyQualifiedName(). This map is kept out of JSON directly
        /// and saved through activityStarMapKeyValuePairs instead.
        /// </summary>
        [JsonIgnore]
        public Dictionary<string, int> ActivityStarMap { get; private set; }

        [JsonIgnore]
        public bool InActivity {
            get { return CurrentActivity != null; }
        }

        [JsonIgnore]
        public bool InSession {
            get { return LaunchedSession != null; }
        }

        [JsonIgnore]
        public ISessionInfo LaunchedSession { get; private set; }

        /// <summary>
        /// Counts the open session's activities that have at least one star, not their stars, and
        /// skips tracking-disabled ones; for stars of 3, 0 and 2 the result is 2. Throws when no
        /// session is open.
        /// </summary>
        [JsonIgnore]
        public int CurrentSessionStarSum {
            get {
                if (LaunchedSession == null) {
                    throw new InvalidOperationException("No current session");
                }

                var result = 0;
                foreach (var activity in LaunchedSession.Activities)
                {
                    if (activity.TrackingDisabled)
                        continue;

                    ActivityStarMap.TryGetValue(activity.FullyQualifiedName(), out var stars);
                    if (stars >= 1) {
                        result ++;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Starts with an empty star map and no open session or activity.
        /// </summary>
        public StatusInfo() : this(new Dictionary<string, int>()) { }

        /// <summary>
        /// Stores the given dictionary itself, so changes made through either reference are seen by
        /// both.
        /// </summary>
        public StatusInfo(Dictionary<string, int> activityStarMap) {
            ActivityStarMap = activityStarMap;
        }

        /// <summary>
        /// Copies the open session, the open activity and the star map reference, and derives the
        /// last-opened indices from the session, so source must have a session open. Hub fields
        /// such as the scrolls, path and expansion maps keep their defaults.
        /// </summary>
        public StatusInfo(StatusInfo source) {
            ActivityStarMap = source.ActivityStarMap;
            LaunchedSession = source.LaunchedSession;
            lastOpenedChapterID = LaunchedSession.Theme.Chapter.Index;
            lastOpenedThemeInChapterID = LaunchedSession.Theme.Index;
            lastOpenedSessionInThemeID = LaunchedSession.GetIndex();
            CurrentActivity = source.CurrentActivity;
        }

        /// <summary>
        /// The last-opened indices and path are always overwritten, but the event fires only when a
        /// different session object is passed, so reopening the same session is silent. != on the
        /// interface compares references.
        /// </summary>
        public void OpenSession(ISessionInfo session, FromPath path) {
            var shouldSendChangeEvent = LaunchedSession != session;
            LaunchedSession = session;
            lastOpenedChapterID = session.Theme.Chapter.Index;
            lastOpenedThemeInChapterID = session.Theme.Index;
            lastOpenedSessionInThemeID = session.Index;
            this.path = path;

            if (shouldSendChangeEvent) {
                onSessionChanged?.Invoke(LaunchedSession);
            }
        }

        /// <summary>
        /// The activity is closed first so that no activity stays open without a session; the event
        /// fires with null only if a session was open.
        /// </summary>
        public void CloseSession() {
            var sendEvent = LaunchedSession != null;
            CloseActivity();
            LaunchedSession = null;

            if (sendEvent) {
                onSessionChanged?.Invoke(LaunchedSession);
            }
        }

        /// <summary>
        /// Refuses a second activity while one is open. A tracked activity also needs an open
        /// session unless it is opened from StartedSandboxList: with no session, the default
        /// LikeOldPath throws while StartedSandboxList succeeds. Tracking-disabled activities may
        /// open without a session.
        /// </summary>
        public void OpenActivity(IActivityInfo activity, FromPath fromPath = FromPath.LikeOldPath) {
            if (InActivity) {
                throw new InvalidOperationException("Trying to launch " + activity.FullyQualifiedName() + " But " + CurrentActivity.FullyQualifiedName() + " is already launched.");
            }

            if (!activity.TrackingDisabled && LaunchedSession == null && fromPath != FromPath.StartedSandboxList) {
                throw new InvalidOperationException("No current session while accessing activity: " + activity + " path: " + fromPath);
            }

            CurrentActivity = activity;
        }

        /// <summary>
        /// Sets the current activity with neither check, replacing any activity already open.
        /// </summary>
        public void OpenForceActivity(IActivityInfo activityInfo) {
            CurrentActivity = activityInfo;
        }

        public void CloseActivity() {
            CurrentActivity = null;
        }

        public bool GetActivityComplete(IActivityInfo activityInfo) {
            return GetActivityStars(activityInfo) >= 1;
        }

        /// <summary>
        /// Returns 0 for tracking-disabled activities and for activities with no entry, since
        /// TryGetValue leaves result at 0 on a miss.
        /// </summary>
        public int GetActivityStars(IActivityInfo activityInfo) {
            var result = 0;

            if (!activityInfo.TrackingDisabled) {
                ActivityStarMap.TryGetValue(activityInfo.FullyQualifiedName(), out result);
            }

            return result;
        }

        /// <summary>
        /// Sessions are recorded by Name, once each, so any session sharing that name counts as
        /// unlocked.
        /// </summary>
        public void UnlockSessionWithDigicode(ISessionInfo session) {
            if (!WasSessionUnlockedWithDigicode(session)) {
                sessionsUnlockedWithDigicode.Add(session.Name);
            }
        }

        public bool WasSessionUnlockedWithDigicode(ISessionInfo session) {
            return sessionsUnlockedWithDigicode.Contains(session.Name);
        }

        /// <summary>
        /// Flattens the star, theme expansion and activity expansion dictionaries into key/value
        /// lists the serializer can store. Each list is reused and cleared, and is created with the
        /// dictionary's count as its capacity when null.
        /// </summary>
        public void OnBeforeSerialize() {
            if (activityStarMapKeyValuePairs == null) {
                activityStarMapKeyValuePairs = new List<KeyValueStringInt>(ActivityStarMap.Count);
            }

            activityStarMapKeyValuePairs.Clear();
            foreach (var activityStarMapKeyValuePair in ActivityStarMap) {
                activityStarMapKeyValuePairs.Add(new KeyValueStringInt {key = activityStarMapKeyValuePair.Key, value = activityStarMapKeyValuePair.Value});
            }

            if (themeExpansionKeyValuePairs == null) {
                themeExpansionKeyValuePairs = new List<KeyValueIntBool>(themeExpansionMap.Count);
            }

            themeExpansionKeyValuePairs.Clear();
            foreach (var themeExpansionKeyValuePair in themeExpansionMap) {
                themeExpansionKeyValuePairs.Add(new KeyValueIntBool {key = themeExpansionKeyValuePair.Key, value = themeExpansionKeyValuePair.Value});
            }

            if (activityExpandedKeyValuePairs == null) {
                activityExpandedKeyValuePairs = new List<KeyValueStringBool>(activityExpansionMap.Count);
            }

            activityExpandedKeyValuePairs.Clear();
            foreach (var activityExpansionKeyValuePair in activityExpansionMap) {
                activityExpandedKeyValuePairs.Add(new KeyValueStringBool { key = activityExpansionKeyValuePair.Key, value = activityExpansionKeyValuePair.Value });
            }
        }

        /// <summary>
        /// Rebuilds the three dictionaries from their lists, creating any that are null; a repeated
        /// key keeps its last value because the indexer overwrites. Only the star list is cleared
        /// afterwards.
        /// </summary>
        public void OnAfterDeserialize() {
            if (ActivityStarMap == null) {
                ActivityStarMap = new Dictionary<string, int>();
            }
            ActivityStarMap.Clear();
            foreach (var activityStarMapKeyValuePair in activityStarMapKeyValuePairs) {
                ActivityStarMap[activityStarMapKeyValuePair.key] = activityStarMapKeyValuePair.value;
            }
            activityStarMapKeyValuePairs.Clear();

            if(activityExpansionMap == null) {
                activityExpansionMap = new Dictionary<string, bool>();
            }
            activityExpansionMap.Clear();
            foreach(var activityExpandedKeyValuePair in activityExpandedKeyValuePairs) {
                activityExpansionMap[activityExpandedKeyValuePair.key] = activityExpandedKeyValuePair.value;
            }

            if(themeExpansionMap == null) {
                themeExpansionMap = new Dictionary<int, bool>();
            }
            themeExpansionMap.Clear();
            foreach(var themeExpansionKeyValuePair in themeExpansionKeyValuePairs) {
                themeExpansionMap[themeExpansionKeyValuePair.key] = themeExpansionKeyValuePair.value;
            }
        }

        /// <summary>
        /// Lets Json.NET trigger the same flattening as Unity's callback.
        /// </summary>
        [System.Runtime.Serialization.OnSerializing]
        public void OnBeforeSerialize(System.Runtime.Serialization.StreamingContext context) {
            OnBeforeSerialize();
        }

        /// <summary>
        /// Runs the Unity rebuild after Json.NET has filled the lists.
        /// </summary>
        [System.Runtime.Serialization.OnDeserialized]
        public void OnAfterDeserialize(System.Runtime.Serialization.StreamingContext context) {
            OnAfterDeserialize();
        }

        /// <summary>
        /// Generic pair whose closed subclasses below give each serialized list a concrete element
        /// type.
        /// </summary>
        [Serializable]
        private class KeyValuePair<Key, Value> {
            public Key key;
            public Value value;
        }

        [Serializable]
        private class KeyValueStringInt : KeyValuePair<string, int>
        {
        }

        [Serializable]
        private class KeyValueStringBool : KeyValuePair<string, bool>
        {
        }

        [Serializable]
        private class KeyValueUintBool : KeyValuePair<uint, bool>
        {
        }

        [Serializable]
        private class KeyValueIntBool : KeyValuePair<int, bool>
        {
        }

        public ScreenType hubLastScreen;
        /// <summary>
        /// Defaults to -1; the list scroll fields below default to 1, and mainScroll defaults to 0.
        /// </summary>
        public int stickerZoneCurrentDesktop = -1;
        public bool updatedStarAmount = true;
        public bool firstLaunch = true;
        public FromPath path;
        public float mainScroll;
        public float startedSessionListScroll = 1;
        public float allSessionListScroll = 1;
        public float startedSandboxListScroll = 1;
        public float allSandboxInDefaultConfigListScroll = 1;
        public float allUsedQuizInLDListScroll = 1;
        public float allBookInDefaultConfigListScroll = 1;

        /// <summary>
        /// Both expansion maps are kept out of JSON as dictionaries and are saved through the pair
        /// lists instead.
        /// </summary>
        [JsonIgnore]
        public Dictionary<int, bool> themeExpansionMap = new Dictionary<int, bool>();
        [JsonIgnore]
        public Dictionary<string, bool> activityExpansionMap = new Dictionary<string, bool>();

        /// <summary>
        /// Session names added by UnlockSessionWithDigicode, in unlock order; Equals compares them
        /// in that order.
        /// </summary>
        public List<string> sessionsUnlockedWithDigicode = new List<string>();

        /// <summary>
        /// Chapter, theme-in-chapter and session-in-theme indices, set by OpenSession and the copy
        /// constructor; CloseSession leaves them unchanged.
        /// </summary>
        public int lastOpenedChapterID;
        public int lastOpenedThemeInChapterID;
        public int lastOpenedSessionInThemeID;

        public bool launchedOneQuiz;
        public bool launchedOneSandbox;

        public int version;

        [SerializeField]
        private List<KeyValueIntBool> themeExpansionKeyValuePairs;

        [SerializeField]
        private List<KeyValueStringBool> activityExpandedKeyValuePairs;

        [SerializeField]
        private List<KeyValueStringInt> activityStarMapKeyValuePairs;

        /// <summary>
        /// Compares the saved hub and progress fields. Scrolls use Mathf.Approximately, so tiny
        /// float drift is ignored, and maps and lists are compared element by element in
        /// enumeration order. LaunchedSession, CurrentActivity and version are not compared.
        /// </summary>
        public bool Equals(StatusInfo other) {
            if (other == null) {
                return false;
            }

            if (ReferenceEquals(this, other)) {
                return true;
            }

            return this.hubLastScreen == other.hubLastScreen
           && this.stickerZoneCurrentDesktop == other.stickerZoneCurrentDesktop
           && this.updatedStarAmount == other.updatedStarAmount
           && this.firstLaunch == other.firstLaunch
           && this.path == other.path
           && Mathf.Approximately(this.mainScroll, other.mainScroll)
           && Mathf.Approximately(this.startedSessionListScroll, other.startedSessionListScroll)
           && Mathf.Approximately(this.allSessionListScroll, other.allSessionListScroll)
           && Mathf.Approximately(this.startedSandboxListScroll, other.startedSandboxListScroll)
           && Mathf.Approximately(this.allSandboxInDefaultConfigListScroll, other.allSandboxInDefaultConfigListScroll)
           && Mathf.Approximately(this.allUsedQuizInLDListScroll, other.allUsedQuizInLDListScroll)
           && Mathf.Approximately(this.allBookInDefaultConfigListScroll, other.allBookInDefaultConfigListScroll)
           && this.lastOpenedChapterID == other.lastOpenedChapterID
           && this.lastOpenedThemeInChapterID == other.lastOpenedThemeInChapterID
           && this.lastOpenedSessionInThemeID == other.lastOpenedSessionInThemeID
           && this.launchedOneQuiz == other.launchedOneQuiz
           && this.launchedOneSandbox == other.launchedOneSandbox
           && this.themeExpansionMap.SequenceEqual(other.themeExpansionMap)
           && this.activityExpansionMap.SequenceEqual(other.activityExpansionMap)
           && this.sessionsUnlockedWithDigicode.SequenceEqual(other.sessionsUnlockedWithDigicode)
           && this.ActivityStarMap.SequenceEqual(other.ActivityStarMap);
        }

        /// <summary>
        /// Requires the exact same runtime type, so a subclass instance never equals a StatusInfo.
        /// </summary>
        public override bool Equals(object obj) {
            if (obj == null) {
                return false;
            }

            if (ReferenceEquals(this, obj)) {
                return true;
            }

            if (obj.GetType() != this.GetType()) {
                return false;
            }

            return Equals((StatusInfo) obj);
        }

        /// <summary>
        /// Combines the fields by multiplying by 397 and XORing in the next one inside unchecked,
        /// so overflow wraps instead of throwing. Each collection contributes its own GetHashCode,
        /// or 0 when it is null.
        /// </summary>
        public override int GetHashCode() {
            unchecked {
                var hashCode = (int) this.hubLastScreen;
                hashCode = (hashCode * 397) ^ this.stickerZoneCurrentDesktop;
                hashCode = (hashCode * 397) ^ this.updatedStarAmount.GetHashCode();
                hashCode = (hashCode * 397) ^ this.firstLaunch.GetHashCode();
                hashCode = (hashCode * 397) ^ (int) this.path;
                hashCode = (hashCode * 397) ^ this.mainScroll.GetHashCode();
                hashCode = (hashCode * 397) ^ this.startedSessionListScroll.GetHashCode();
                hashCode = (hashCode * 397) ^ this.allSessionListScroll.GetHashCode();
                hashCode = (hashCode * 397) ^ this.startedSandboxListScroll.GetHashCode();
                hashCode = (hashCode * 397) ^ this.allSandboxInDefaultConfigListScroll.GetHashCode();
                hashCode = (hashCode * 397) ^ this.allUsedQuizInLDListScroll.GetHashCode();
                hashCode = (hashCode * 397) ^ this.allBookInDefaultConfigListScroll.GetHashCode();
                hashCode = (hashCode * 397) ^ this.lastOpenedChapterID;
                hashCode = (hashCode * 397) ^ this.lastOpenedThemeInChapterID;
                hashCode = (hashCode * 397) ^ this.lastOpenedSessionInThemeID;
                hashCode = (hashCode * 397) ^ this.launchedOneQuiz.GetHashCode();
                hashCode = (hashCode * 397) ^ this.launchedOneSandbox.GetHashCode();
                hashCode = (hashCode * 397) ^ (this.themeExpansionMap != null ? this.themeExpansionMap.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (this.activityExpansionMap != null ? this.activityExpansionMap.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (this.sessionsUnlockedWithDigicode != null ? this.sessionsUnlockedWithDigicode.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (this.ActivityStarMap != null ? this.ActivityStarMap.GetHashCode() : 0);
                return hashCode;
            }
        }
    }
}
