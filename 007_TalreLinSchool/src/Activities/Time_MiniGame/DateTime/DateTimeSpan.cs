/*
 * Tests whether a date-time falls inside a window described by four vectors. Date vectors hold
 * year, month and day in x, y and z, with 0 meaning unset. Time vectors hold hours, minutes and
 * seconds, with -1 meaning unset. A weekday filter runs first, then each date field is checked on
 * its own, and only when it is set on both ends. Any failed check rejects the date-time, and with
 * nothing set, every date-time is inside.
 */
namespace TalreLin.School.Activities.Time_MiniGame.DateTime {
    using System;
    using UnityEngine;

    [Serializable]
    public class DateTimeSpan {
        public DateTimeUtil.DayMask constraint = DateTimeUtil.DayMask.EveryDay;

        [HideInInspector]
        public Vector3 startDate;
        public Vector3 startTime;

        public Vector3 endDate;
        public Vector3 endTime;

        public bool YearConstraint(Vector3 date) {
            return date.x != 0;
        }
        public bool MonthConstraint(Vector3 date) {
            return date.y != 0;
        }
        public bool DayConstraint(Vector3 date) {
            return date.z != 0;
        }

        public bool HoursConstraint(Vector3 time) {
            return time.x != -1;
        }
        public bool MinutesConstraint(Vector3 time) {
            return time.y != -1;
        }
        public bool SecondsConstraint(Vector3 time) {
            return time.z != -1;
        }

        public bool DateTimeInSpan(System.DateTime dateTime) {
            // Time fields come from TimeOfDay as whole units, so fractions of a second are dropped
            // before comparing.
            TimeSpan ts = dateTime.TimeOfDay;
            int year = dateTime.Year;
            int month = dateTime.Month;
            int day = dateTime.Day;
            int hours = ts.Hours;
            int minutes = ts.Minutes;
            int seconds = ts.Seconds;
            // Only OnlyWeekEnd and OnlyWorkDay filter days; any other mask value skips both
            // checks.
            if (this.constraint == DateTimeUtil.DayMask.OnlyWeekEnd) {
                if (dateTime.DayOfWeek != DayOfWeek.Saturday && dateTime.DayOfWeek != DayOfWeek.Sunday) {
                    return false;
                }
            }
            if (this.constraint == DateTimeUtil.DayMask.OnlyWorkDay) {
                if (dateTime.DayOfWeek == DayOfWeek.Saturday || dateTime.DayOfWeek == DayOfWeek.Sunday) {
                    return false;
                }
            }
            // Date checks are inclusive at both ends and independent of each other. Months 3 to 5
            // with days 10 to 20 reject April 25, even though it lies between March 10 and May 20.
            if (this.YearConstraint(this.startDate) && this.YearConstraint(this.endDate)) {
                if (this.startDate.x > year || year > this.endDate.x) {
                    return false;
                }
            }
            if (this.MonthConstraint(this.startDate) && this.MonthConstraint(this.endDate)) {
                if (this.startDate.y > month || month > this.endDate.y) {
                    return false;
                }
            }
            if (this.DayConstraint(this.startDate) && this.DayConstraint(this.endDate)) {
                if (this.startDate.z > day || day > this.endDate.z) {
                    return false;
                }
            }

            // If any time field is set on both ends, all three are compared as one clock time;
            // unset fields become 1. Inclusion is decided only by fields set on both ends, and the
            // end is exclusive: 8:00:00 to 9:00:00 accepts 8:59:59 but not 9:00:00.
            if ((this.HoursConstraint(this.startTime) && this.HoursConstraint(this.endTime)) ||
                (this.MinutesConstraint(this.startTime) && this.MinutesConstraint(this.endTime)) ||
                (this.SecondsConstraint(this.startTime) && this.SecondsConstraint(this.endTime))) {
                bool useHours = this.HoursConstraint(this.startTime) && this.HoursConstraint(this.endTime);
                bool useMinutes = this.MinutesConstraint(this.startTime) && this.MinutesConstraint(this.endTime);
                bool useSeconds = this.SecondsConstraint(this.startTime) && this.SecondsConstraint(this.endTime);
                // Set fields are cast to int and must be valid clock values, hours 0–23 and
                // minutes and seconds 0–59, or the DateTime constructor throws.
                var startHour = new System.DateTime(1, 1, 1,
                    useHours ? ((int)this.startTime.x) : 1,
                    useMinutes ? ((int)this.startTime.y) : 1,
                    useSeconds ? ((int)this.startTime.z) : 1);
                var endHour = new System.DateTime(1, 1, 1,
                    useHours ? ((int)this.endTime.x) : 1,
                    useMinutes ? ((int)this.endTime.y) : 1,
                    useSeconds ? ((int)this.endTime.z) : 1);

                var currentHour = new System.DateTime(1, 1, 1,
                    useHours ? hours : 1,
                    useMinutes ? minutes : 1,
                    useSeconds ? seconds : 1);

                // Because all three times fall on the same day, a window that crosses midnight,
                // such as 22 to 2 hours, accepts no time.
                return startHour <= currentHour && currentHour < endHour;
            }

            return true;
        }
    }
}
