namespace TalreLin.School.Activities.Time_MiniGame.DateTime {
    using System.Globalization;
    using UnityEngine;

    /// <summary>
    /// Dates and times as the wheels show them: angles in degrees clockwise from the top, 0 to 360. The hour wheel
    /// holds the 24 hours, the minute and second wheels 60 steps, the day wheel the 7 days from Monday and the month
    /// wheel the 12 months from January. Continuous angles add the share of the next smaller unit.
    /// </summary>
    public static class DateTimeUtil {
        public enum DayMask {
            EveryDay,
            OnlyWeekEnd,
            OnlyWorkDay
        }

        public static float GetHourAngle(System.DateTime dt, bool continuous) {
            return 360f * (dt.Hour + (continuous ? dt.Minute / 60f : 0f)) / 24f;
        }

        public static float GetMinuteAngle(System.DateTime dt, bool continuous) {
            return 360f * (dt.Minute + (continuous ? dt.Second / 60f : 0f)) / 60f;
        }

        public static float GetDayOfWeekAngle(System.DateTime dt, bool continuous) {
            return 360f * (DayFromMonday(dt) + (continuous ? dt.Hour / 24f : 0f)) / 7f;
        }

        public static float GetMonthAngle(System.DateTime dt, bool continuous) {
            float dayShare = (dt.Day - 1) / (float)System.DateTime.DaysInMonth(dt.Year, dt.Month);
            return 360f * (dt.Month - 1 + (continuous ? dayShare : 0f)) / 12f;
        }

        public static string GetAbbreviatedDayOfWeek(System.DateTime dt, CultureInfo cultureInfo = null) {
            return Format(cultureInfo).GetAbbreviatedDayName(dt.DayOfWeek);
        }

        public static string GetFullDayOfWeek(System.DateTime dt, CultureInfo cultureInfo = null) {
            return Format(cultureInfo).GetDayName(dt.DayOfWeek);
        }

        public static string GetAbbreviatedMonth(System.DateTime dt, CultureInfo cultureInfo = null) {
            return Format(cultureInfo).GetAbbreviatedMonthName(dt.Month);
        }

        public static string GetFullMonth(System.DateTime dt, CultureInfo cultureInfo = null) {
            return Format(cultureInfo).GetMonthName(dt.Month);
        }

        public static System.DateTime ChangeDateTimeFromAngleSecond(System.DateTime dt, float angle) {
            return dt.AddSeconds(Step(angle, 60) - dt.Second);
        }

        public static System.DateTime ChangeDateTimeFromAngleMinute(System.DateTime dt, float angle) {
            return dt.AddMinutes(Step(angle, 60) - dt.Minute);
        }

        public static System.DateTime ChangeDateTimeFromAngleHour(System.DateTime dt, float angle) {
            return dt.AddHours(Step(angle, 24) - dt.Hour);
        }

        public static System.DateTime ChangeDateTimeFromAngleDayOfWeek(System.DateTime dt, float angle) {
            return dt.AddDays(Step(angle, 7) - DayFromMonday(dt));
        }

        /// <summary>
        /// The day is kept, or the month's last day when the new month is shorter.
        /// </summary>
        public static System.DateTime ChangeDateTimeFromAngleMonth(System.DateTime dt, float angle) {
            int month = Step(angle, 12) + 1;
            int day = Mathf.Min(dt.Day, System.DateTime.DaysInMonth(dt.Year, month));
            return new System.DateTime(dt.Year, month, day, dt.Hour, dt.Minute, dt.Second);
        }

        /// <summary>
        /// How far t is into the repeating period of the given length in seconds that began at start, from 0 to 1.
        /// </summary>
        public static float TimeInsidePeriod(System.DateTime t, System.DateTime start, float length) {
            return Mathf.Repeat((float)(t - start).TotalSeconds / length, 1f);
        }

        private static int DayFromMonday(System.DateTime dt) {
            return ((int)dt.DayOfWeek + 6) % 7;
        }

        private static int Step(float angle, int steps) {
            return Mathf.FloorToInt(Mathf.Repeat(angle, 360f) / (360f / steps)) % steps;
        }

        private static DateTimeFormatInfo Format(CultureInfo cultureInfo) {
            return (cultureInfo ?? CultureInfo.CurrentCulture).DateTimeFormat;
        }
    }
}
