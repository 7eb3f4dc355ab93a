using System;
using System.Collections.Generic;
using TalreLin.School.Core.Activities.Sandbox;
using UnityEngine;

namespace TalreLin.School.Activities.Time_Sandbox
{
    /// <summary>
    /// The clock sandbox: joins the needles and digits to one clock the child sets with the time buttons. The hidden
    /// double press switches the digital display between 12 and 24 hours.
    /// </summary>
    public class TimeSandboxManager : ActivitySandboxController<TimeSandboxConfig>
    {
        [SerializeField]
        private List<TimeView> m_Views = new List<TimeView>();

        [SerializeField]
        private TimeDigitMapper m_HourDigits;

        [SerializeField]
        private TimeDigitMapper m_MinuteDigits;

        [SerializeField]
        private HiddenTriClic m_Switch12H;

        private readonly TimeMgrWithEvent m_Clock = new TimeMgrWithEvent();
        private bool m_Display12;
        private bool m_ForceMapTo12;

        protected override void Awake()
        {
            base.Awake();
            foreach (TimeView view in m_Views)
            {
                m_Clock.AddView(view);
            }
            m_Switch12H.Callback += () => SetDisplay12(!m_Display12);
        }

        public override void ComputeConfig(TimeSandboxConfig config)
        {
            base.ComputeConfig(config);
            m_ForceMapTo12 = config.ForceMapTo12;
            if (m_ForceMapTo12)
            {
                m_HourDigits.Remap1_12();
            }
            else
            {
                m_HourDigits.Remap13_24();
            }
            m_MinuteDigits.Remap1_60();
            SetDisplay12(config.Display12);
            m_Clock.SetTime(new DateTime(2000, 1, 1, config.Hour, config.Minute, 0));
        }

        /// <summary>
        /// Moves the clock by the minutes (negative goes back); a time button's click.
        /// </summary>
        public void AddMinutes(int minutes)
        {
            m_Clock.SetTime(m_Clock.Time.AddMinutes(minutes));
        }

        /// <summary>
        /// The clock's time to the nearest minute.
        /// </summary>
        public DateTime GetRoundedClock()
        {
            DateTime time = m_Clock.Time;
            return new DateTime(time.Year, time.Month, time.Day, time.Hour, time.Minute, 0).AddMinutes(time.Second >= 30 ? 1 : 0);
        }

        public bool DisplayIs12()
        {
            return m_Display12;
        }

        public bool GetforceMapTo12()
        {
            return m_ForceMapTo12;
        }

        private void SetDisplay12(bool display12)
        {
            m_Display12 = display12;
            // Only the hour digits count in 12 hours (a digit view would take 12 off any value above 12).
            foreach (TimeView view in m_Views)
            {
                if (view is DigitView digits && view.TimeFragment == TimeFragmentType.Hour)
                {
                    digits.Set12HoursMode(display12);
                }
            }
            m_Clock.SetTime(m_Clock.Time);
        }
    }
}
