using UnityEngine;

namespace TalreLin.School.Activities.Time_Sandbox
{
    /// <summary>
    /// A view of one fragment of the sandbox clock; it hands the clock the functions it wants called when that fragment
    /// (or the day counts) change. A null function is not registered.
    /// </summary>
    public abstract class TimeView : MonoBehaviour
    {
        [SerializeField]
        private TimeFragmentType m_TimeFragment;

        public TimeFragmentType TimeFragment
        {
            get { return m_TimeFragment; }
        }

        public abstract TimeMgrWithEvent.EventType GetChangeValueFunction();

        public virtual TimeMgrWithEvent.EventType GetChangeDayNumberInYearFunction()
        {
            return null;
        }

        public virtual TimeMgrWithEvent.EventType GetChangeDayNumberInMonthFunction()
        {
            return null;
        }
    }
}
