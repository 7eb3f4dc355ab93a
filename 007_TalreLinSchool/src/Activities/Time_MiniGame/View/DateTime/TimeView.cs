/*
 * Drives a time picker with hour, minute and second wheels, numeric value labels and localized
 * unit labels. SetDateTime positions the wheels, writes the numbers and stores the date in dt. A
 * drag on any wheel goes through shared start and end handlers plus a per-wheel handler, which
 * reports a date recalculated from the angle. Open and Close switch raycast blocking and the
 * closed flag, and they swap between full and abbreviated unit labels. Update forwards closed to
 * the animator's "close" parameter only when it changes.
 */
using System;
using TalreLin.AccountServices.Localization;
using TalreLin.School.Activities.Time_MiniGame.DateTime;
using UnityEngine;
using UnityEngine.UI;

namespace TalreLin.School.Activities.Time_MiniGame.View.DateTime
{
    public class TimeView : MonoBehaviour
    {
        public Action<System.DateTime> DateTimeChangeStart;
        public Action<System.DateTime> DateTimeChange;
        public Action<System.DateTime> DateTimeChangeEnd;

        [SerializeField]
        [HeaderAttribute("Dependencies")]
        private Animator animator;
        
        [SerializeField]
        private TimeWheelView hoursWheel;
        
        [SerializeField]
        private TimeWheelView minutesWheel;
        
        [SerializeField]
        private TimeWheelView secondsWheel;
        
        [SerializeField]
        private Text hoursLabel;
        
        [SerializeField]
        private Text minutesLabel;
        
        [SerializeField]
        private Text secondsLabel;
        
        [SerializeField]
        private Text hoursValue;
        
        [SerializeField]
        private Text minutesValue;
        
        [SerializeField]
        private Text secondsValue;
        
        [SerializeField]
        private Button button;
        
        /// <summary>
        /// Passed to DateTimeUtil.GetHourAngle when the hour wheel is positioned; continuousMinutes
        /// plays the same role for minutes.
        /// </summary>
        [SerializeField]
        [HeaderAttribute("Parameters")]
        private bool continuousHours = true;
        
        [SerializeField]
        private bool continuousMinutes;
        
        /// <summary>
        /// When false, the hour value label uses a 12-hour reading; the wheel angle does not depend
        /// on this flag.
        /// </summary>
        [SerializeField]
        private bool hours24 = true;
        
        [SerializeField]
        private bool closed;

        private bool closedOld;
        
        /// <summary>
        /// Holds the last date given to SetDateTime; the start and end events report it unchanged.
        /// </summary>
        private System.DateTime dt;

        public Button Button { get { return button; } }

        private void Start()
        {
            // Seeding closedOld from the animator avoids a redundant SetBool on the first Update.
            closed = animator.GetBool("close");
            closedOld = closed;
            
            // Start always shows the full unit labels, even when the animator starts closed; Close
            // later switches them to abbreviated.
            UpdateTimeLabels(false);

            secondsWheel.HandleDragStart += OnHandleDragStart;
            secondsWheel.HandleDrag += OnSecondsDrag;
            secondsWheel.HandleDragEnd += OnHandleDragEnd;
            
            minutesWheel.HandleDragStart += OnHandleDragStart;
            minutesWheel.HandleDrag += OnMinutesDrag;
            minutesWheel.HandleDragEnd += OnHandleDragEnd;
            
            hoursWheel.HandleDragStart += OnHandleDragStart;
            hoursWheel.HandleDrag += OnHoursDrag;
            hoursWheel.HandleDragEnd += OnHandleDragEnd;
        }

        private void Update()
        {
            UpdateClosed();
        }
            
        private void UpdateClosed()
        {
            if (closed != closedOld)
            {
                animator.SetBool("close", closed);
                closedOld = closed;
            }
        }
        
        public void Open()
        {
            GetComponentInChildren<Mask>().GetComponent<CanvasGroup>().blocksRaycasts = true;
            closed = false;
            UpdateTimeLabels(false);
        }

        public void Close()
        {
            GetComponentInChildren<Mask>().GetComponent<CanvasGroup>().blocksRaycasts = false;
            closed = true;
            UpdateTimeLabels(true);
        }

        public bool IsOpened()
        {
            return !closed;
        }

        public void SetDateTime(System.DateTime dt)
        {
            int hour = dt.Hour;
            // In 12-hour mode only hours above 12 are reduced. For example, 15 shows 3, while 0
            // stays 0 and 12 stays 12.
            if (!hours24)
            {
                if (dt.Hour > 12)
                {
                    hour -= 12;
                }
            }

            hoursWheel.SetAngle(DateTimeUtil.GetHourAngle(dt, continuousHours));
            hoursValue.text = hour.ToString();

            int minute = dt.Minute;
            minutesWheel.SetAngle(DateTimeUtil.GetMinuteAngle(dt, continuousMinutes));
            minutesValue.text = minute.ToString();

            int second = dt.Second;
            // Seconds are mapped directly rather than through DateTimeUtil: 15 s gives 360 * 0.25
            // = 90 degrees.
            secondsWheel.SetAngle(360f * (second / 60f));
            secondsValue.text = second.ToString();
            
            this.dt = dt;
        }
        
        /// <summary>
        /// Looks up each unit label by key in LegacyLocalizationManager and picks the abbreviated
        /// key variant when asked.
        /// </summary>
        private void UpdateTimeLabels(bool abbreviated)
        {
            hoursLabel.text = LegacyLocalizationManager.Get(abbreviated ? "Gym.Activity.TimeMiniGame.HoursAbbreviated" : "Gym.Activity.TimeMiniGame.Hours");
            minutesLabel.text = LegacyLocalizationManager.Get(abbreviated ? "Gym.Activity.TimeMiniGame.MinutesAbbreviated" : "Gym.Activity.TimeMiniGame.Minutes");
            secondsLabel.text = LegacyLocalizationManager.Get(abbreviated ? "Gym.Activity.TimeMiniGame.SecondsAbbreviated" : "Gym.Activity.TimeMiniGame.Seconds");
        }

        private void OnHandleDragStart(float angle)
        {
            if (DateTimeChangeStart != null)
            {
                DateTimeChangeStart(dt);
            }
        }
        
        /// <summary>
        /// As with the other wheels, the recalculated date goes only to listeners, and dt is left
        /// for SetDateTime to update.
        /// </summary>
        private void OnSecondsDrag(float angle)
        {
            if (DateTimeChange != null)
            {
                DateTimeChange(DateTimeUtil.ChangeDateTimeFromAngleSecond(dt, angle));
            }
        }
        
        private void OnMinutesDrag(float angle)
        {
            if (DateTimeChange != null)
            {
                DateTimeChange(DateTimeUtil.ChangeDateTimeFromAngleMinute(dt, angle));
            }
        }
        
        private void OnHoursDrag(float angle)
        {
            if (DateTimeChange != null)
            {
                DateTimeChange(DateTimeUtil.ChangeDateTimeFromAngleHour(dt, angle));
            }
        }
        
        private void OnHandleDragEnd(float obj)
        {
            if (DateTimeChangeEnd != null)
            {
                DateTimeChangeEnd(dt);
            }
        }
    }
}
