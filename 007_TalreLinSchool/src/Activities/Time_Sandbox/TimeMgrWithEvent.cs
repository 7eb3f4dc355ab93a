/*
 * Views register once through AddView. SetTime then pushes the two day counts, then the six
 * fragments from hour down to year, each only to the listeners of that fragment.
 */
using System;
using System.Collections.Generic;

namespace TalreLin.School.Activities.Time_Sandbox
{
    /// <summary>
    /// The sandbox clock: holds a date and time and, whenever it is set, sends each fragment's value to its listeners.
    /// Hours and minutes are sent with their fraction (14:30 gives hour 14.5), so needles move between marks.
    /// </summary>
    public class TimeMgrWithEvent
    {
        public delegate void EventType(float value);

        private readonly Dictionary<TimeFragmentType, EventType> m_OnChangeValue = new Dictionary<TimeFragmentType, EventType>();
        private EventType m_OnChangeDayNumberInYear;
        private EventType m_OnChangeDayNumberInMonth;

        public DateTime Time { get; private set; } = new DateTime(2000, 1, 1);

        public void AddView(TimeView view)
        {
            EventType onValue = view.GetChangeValueFunction();
            if (onValue != null)
            {
                // With no listeners yet, listeners stays null, and null plus onValue is onValue
                // alone. So the first view starts the chain and later views join it.
                m_OnChangeValue.TryGetValue(view.TimeFragment, out EventType listeners);
                m_OnChangeValue[view.TimeFragment] = listeners + onValue;
            }
            // Adding a null delegate leaves the chain unchanged, so views returning null register
            // nothing here.
            m_OnChangeDayNumberInYear += view.GetChangeDayNumberInYearFunction();
            m_OnChangeDayNumberInMonth += view.GetChangeDayNumberInMonthFunction();
        }

        public void SetTime(DateTime time)
        {
            Time = time;
            // Days in the year, e.g. 2000 is a leap year and gives 366.
            m_OnChangeDayNumberInYear?.Invoke(DateTime.IsLeapYear(time.Year) ? 366 : 365);
            m_OnChangeDayNumberInMonth?.Invoke(DateTime.DaysInMonth(time.Year, time.Month));
            // The hour also counts seconds: 14:30:36 gives 14 + 0.5 + 0.01 = 14.51.
            Send(TimeFragmentType.Hour, time.Hour + time.Minute / 60f + time.Second / 3600f);
            Send(TimeFragmentType.Minute, time.Minute + time.Second / 60f);
            Send(TimeFragmentType.Second, time.Second);
            Send(TimeFragmentType.Day, time.Day);
            Send(TimeFragmentType.Month, time.Month);
            Send(TimeFragmentType.Year, time.Year);
        }

        private void Send(TimeFragmentType fragment, float value)
        {
            // Fragments that no view listens to are skipped.
            if (m_OnChangeValue.TryGetValue(fragment, out EventType listeners))
            {
                listeners(value);
            }
        }
    }
}
