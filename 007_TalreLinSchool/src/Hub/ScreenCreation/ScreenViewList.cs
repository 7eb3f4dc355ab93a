using System;
using System.Collections;
using TalreLin.AccountServices.TeacherAccess;
using TalreLin.School.Core.Curriculum;
using TalreLin.School.Core.Progression;
using TalreLin.School.Hub.Navigation;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TalreLin.School.Hub.ScreenCreation
{
    /// <summary>
    /// Base of the hub's screen lists: the hub's objects and the profile's services they build their screens from.
    /// </summary>
    public abstract class ScreenViewList : MonoBehaviour
    {
        [SerializeField] protected NavigationAnimationManager navigator;
        [SerializeField] protected HubManager hubManager;
        [SerializeField] protected ActivityViewManager activityManager;
        [SerializeField] protected HubPresset settings;
        [SerializeField] protected ScrollRect startedSessionListScrollRect;

        [Inject] protected StatusManager status;
        [Inject] protected TeacherMode teacherMode;
        [Inject] protected IInstantiator instantiator;
        [Inject] protected ProgressionStatusManager progressionStatusManager;

        protected ICurriculum curriculum;

        /// <summary>
        /// The teacher mode handler the screens add; it is removed with the hub, as the teacher mode outlives it.
        /// </summary>
        protected Action<bool> addedOnProfModChange;

        [Inject]
        void InjectCurriculum(ScriptableCurriculum scriptableCurriculum)
        {
            curriculum = scriptableCurriculum;
        }

        protected virtual void OnDestroy()
        {
            if (addedOnProfModChange != null)
            {
                teacherMode.onTeacherModeChanged -= addedOnProfModChange;
            }
        }

        /// <summary>
        /// Once the list's new items are laid out (at the end of the frame), rebuilds its layout and puts the scroll back
        /// where it was.
        /// </summary>
        protected IEnumerator UpdateResizingAtEndOfFrame(GameObject container, ScrollRect scrollRect, float scroll)
        {
            yield return new WaitForEndOfFrame();
            LayoutRebuilder.ForceRebuildLayoutImmediate(container.GetComponent<RectTransform>());
            scrollRect.verticalNormalizedPosition = scroll;
        }
    }
}
