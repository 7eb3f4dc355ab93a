/*
 * Drives a date picker made of a day-of-week wheel, a month wheel, a day-of-month calendar and
 * four text labels. SetDateTime pushes a date into every widget and stores it in dt. The wheel and
 * calendar callbacks wired in Start turn user input back into DateTimeChangeStart, DateTimeChange
 * and DateTimeChangeEnd notifications. The open or closed state lives in the closed flag. Open and
 * Close flip that flag, and Update copies it into the animator's "close" parameter only when it
 * differs from closedOld.
 */
using System;
using System.Globalization;
using TalreLin.School.Activities.Time_MiniGame.DateTime;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using VALROVIA.Core.Math;
using VALROVIA.Glocalization;
using Zenject;

namespace TalreLin.School.Activities.Time_MiniGame.View.DateTime
{
    public class DateView : MonoBehaviour
    {
        // Events
        public System.Action<System.DateTime> DateTimeChangeStart;
        /// <summary>
        /// Raised with a new date while a wheel is dragged or the calendar day changes. The start
        /// and end events carry the stored dt instead.
        /// </summary>
        public System.Action<System.DateTime> DateTimeChange;
        public System.Action<System.DateTime> DateTimeChangeEnd;

        [SerializeField]
        [HeaderAttribute("Dependencies")]
        private Animator animator;
        [SerializeField]
        private TimeWheelView dayOfWeek;
        [SerializeField]
        private CalendarView dayOfMonth;
        [SerializeField]
        private TimeWheelView month;
        [SerializeField]
        private Text dayOfWeekText;
        [SerializeField]
        private Text dayOfMonthText;
        [SerializeField]
        private Text monthText;
        [SerializeField]
        private Text yearText;
        [SerializeField]
        private Button button;
        
        /// <summary>
        /// Holds the last date given to SetDateTime or set by a calendar day change. Wheel drags
        /// never write it.
        /// </summary>
        private System.DateTime dt;

        [Inject]
        private LocaleManager localeManager;

        /// <summary>
        /// Requested open or closed state. Start seeds it from the animator, and UpdateClosed
        /// pushes later changes back to the animator.
        /// </summary>
        [SerializeField]
        [HeaderAttribute("Parameters")]
        private bool closed;

        /// <summary>
        /// Holds the value last sent to the animator, so SetBool runs only on a real change.
        /// </summary>
        private bool closedOld;

        public Button Button { get { return button; } }

        private void Start()
        {
            // Reading the animator first makes closed and closedOld equal, so the first Update
            // does not issue a redundant SetBool.
            closed = animator.GetBool("close");
            closedOld = closed;
            
            // Each month label gets the first letter of the invariant-culture short month name:
            // month 1, "Jan", becomes "J". More than twelve labels would make the DateTime
            // constructor throw.
            int month = 0 + 1;
            foreach (var label in this.month.Texts)
            {
                label.text = new System.DateTime(2000, month, 1).ToString("MMM", CultureInfo.InvariantCulture).Substring(0,1);
                month++;
            }
            
            // Weekday labels take invariant short day names from consecutive days of one fixed
            // month, starting at the third. Label order therefore follows the weekday of that
            // start date.
            int dayOfWeek = 0 + 3;
            foreach (var label in this.dayOfWeek.Texts)
            {
                label.text = new System.DateTime(2017, 4, dayOfWeek).ToString("ddd", CultureInfo.InvariantCulture);
                dayOfWeek++;
            }
            
            // Both wheels share the same start and end handlers, which report the stored dt. Only
            // the per-drag handler differs between them.
            this.dayOfWeek.HandleDragStart += OnHandleDragStart;
            this.dayOfWeek.HandleDrag += OnDayOfWeekDrag;
            this.dayOfWeek.HandleDragEnd += OnHandleDragEnd;
            
            this.month.HandleDragStart += OnHandleDragStart;
            this.month.HandleDrag += OnMonthDrag;
            this.month.HandleDragEnd += OnHandleDragEnd;
            
            this.dayOfMonth.DayChangeStart += OnDayChangeStart;
            this.dayOfMonth.DayChange += OnDayChange;
            this.dayOfMonth.DayChangeEnd += OnDayChangeEnd;
        }

        private void Update()
        {
            UpdateClosed();
        }
        
        public void Open()
        {
            closed = false;
            // Needs a child Mask whose object also carries a CanvasGroup. Turning raycast blocking
            // off there in Close stops the collapsed picker from taking input.
            GetComponentInChildren<Mask>().GetComponent<CanvasGroup>().blocksRaycasts = true;
        }
        
        public void Close()
        {
            closed = true;
            GetComponentInChildren<Mask>().GetComponent<CanvasGroup>().blocksRaycasts = false;
        }

        public bool IsOpened()
        {
            return !closed;
        }

        public void SetDateTime(System.DateTime dt)
        {
            CultureInfo cultureInfo = localeManager.CurrentLocaleUI.CultureInfo;
            
            dayOfWeek.SetAngle(DateTimeUtil.GetDayOfWeekAngle(dt, true));
            
            // The day count comes from the date's own month, for example 29 for February of a leap
            // year, and it is set before the selected day.
            dayOfMonth.SetDayCount(System.DateTime.DaysInMonth(dt.Year, dt.Month));
            dayOfMonth.SetDay(dt.Day);
            
            month.SetAngle(DateTimeUtil.GetMonthAngle(dt, true));
            
            // Labels use the culture of the current UI locale. Closed shows abbreviated names and
            // open shows full ones.
            dayOfWeekText.text = closed ? DateTimeUtil.GetAbbreviatedDayOfWeek(dt, cultureInfo) : DateTimeUtil.GetFullDayOfWeek(dt, cultureInfo);
            dayOfMonthText.text = dt.Day.ToString();
            monthText.text = closed ? DateTimeUtil.GetAbbreviatedMonth(dt, cultureInfo) : DateTimeUtil.GetFullMonth(dt, cultureInfo);
            yearText.text = dt.Year.ToString();

            this.dt = dt;
        }

        /// <summary>
        /// Right-aligns the labels when closed and centres them when open. It then refreshes the
        /// month and weekday text from dt through DateTimeUtil overloads that take no culture,
        /// unlike SetDateTime.
        /// </summary>
        public void SetLabelProperties()
        {
            if (closed)
            {
                dayOfWeekText.alignment = TextAnchor.MiddleRight;
                dayOfMonthText.alignment = TextAnchor.MiddleRight;
                monthText.alignment = TextAnchor.MiddleRight;
                yearText.alignment = TextAnchor.MiddleRight;
                
                monthText.text = closed ? DateTimeUtil.GetAbbreviatedMonth(dt) : DateTimeUtil.GetFullMonth(dt);
                dayOfWeekText.text = closed ? DateTimeUtil.GetAbbreviatedDayOfWeek(dt) : DateTimeUtil.GetFullDayOfWeek(dt);
            }
            else
            {
                dayOfWeekText.alignment = TextAnchor.MiddleCenter;
                dayOfMonthText.alignment = TextAnchor.MiddleCenter;
                monthText.alignment = TextAnchor.MiddleCenter;
                yearText.alignment = TextAnchor.MiddleCenter;

                monthText.text = closed ? DateTimeUtil.GetAbbreviatedMonth(dt) : DateTimeUtil.GetFullMonth(dt);
                dayOfWeekText.text = closed ? DateTimeUtil.GetAbbreviatedDayOfWeek(dt) : DateTimeUtil.GetFullDayOfWeek(dt);
            }
        }

        private void UpdateClosed()
        {
            if (closed != closedOld)
            {
                animator.SetBool("close", closed);
                closedOld = closed;
            }
        }

        private void OnDayChangeStart(int day)
        {
            if (DateTimeChangeStart != null)
            {
                DateTimeChangeStart(dt);
            }
        }

        private void OnDayChange(int day)
        {
            if (DateTimeChange != null)
            {
                // Rebuilds the date with the calendar's day while keeping the year, month and
                // time; a day past the month's length would throw. dt changes here only when a
                // DateTimeChange listener is attached.
                dt = new System.DateTime(dt.Year, dt.Month, day, dt.Hour, dt.Minute, dt.Second);
                DateTimeChange(dt);
            }
        }
        
        private void OnDayChangeEnd(int day)
        {
            if (DateTimeChangeEnd != null)
            {
                DateTimeChangeEnd(dt);
            }
        }

        private void OnHandleDragStart(float angle)
        {
            if (DateTimeChangeStart != null)
            {
                DateTimeChangeStart(dt);
            }
        }

        /// <summary>
        /// The date derived from the wheel angle goes only to listeners. dt keeps its value until
        /// SetDateTime is called, so the end event still carries the earlier date.
        /// </summary>
        private void OnDayOfWeekDrag(float angle)
        {
            if (DateTimeChange != null)
            {
                DateTimeChange(DateTimeUtil.ChangeDateTimeFromAngleDayOfWeek(dt, angle));
            }
        }

        private void OnMonthDrag(float angle)
        {
            if (DateTimeChange != null)
            {
                DateTimeChange(DateTimeUtil.ChangeDateTimeFromAngleMonth(dt, angle));
            }
        }

        private void OnHandleDragEnd(float angle)
        {
            if (DateTimeChangeEnd != null)
            {
                DateTimeChangeEnd(dt);
            }
        }
    }
}
