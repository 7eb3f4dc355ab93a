using TalreLin.School.Activities.Time_Sandbox;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace Player
{
    public static partial class Scenes
    {
        private static void RegisterActivitiesF()
        {
            SceneTable.Register("ScTime_Sandbox", TimeSandbox);
        }

        /// <summary>A view of the clock's FRAGMENT (a needle or a digit) named NAME under the parent.</summary>
        private static T ClockView<T>(string name, Transform parent, TimeFragmentType fragment) where T : TimeView
        {
            var view = new GameObject(name);
            if (typeof(T) == typeof(DigitView))
                view.AddComponent<Text>();
            else
                view.AddComponent<Image>();
            view.transform.SetParent(parent);
            return Set(view.AddComponent<T>(), "m_TimeFragment", fragment);
        }

        /// <summary>The ring of the dial's FRAGMENT digits (Canvas/Clock/NAME/Digit_N once the sandbox maps them).</summary>
        private static TimeDigitMapper DialDigits(string name, Transform parent, TimeFragmentType fragment)
        {
            var ring = new GameObject(name).AddComponent<RadialLayout>().gameObject.AddComponent<TimeDigitMapper>();
            ring.transform.SetParent(parent);
            return Set(Set(ring, "timeFragment", fragment), "m_digitSize", 40);
        }

        /// <summary>Time: the dial (Canvas/Clock: its hour and minute needles, its hour digits 13 to 24 or 1 to 12 as the config
        /// says, its minute digits), the digital clock (Canvas/Digital/Hour and Minute; a double press on Canvas/Digital switches
        /// 12 and 24 hours), the hour needle's hider (Canvas/HideHour, which also hides the hour digits) and the time buttons
        /// Canvas/ButtonHourPlus, ButtonHourMinus (an hour) and ButtonMinutePlus, ButtonMinuteMinus (five minutes).</summary>
        private static void TimeSandbox(Scene scene)
        {
            var sandbox = SandboxE<TimeSandboxManager>("Gym_Time_Sandbox", "Time_Sandbox");
            Transform canvas = GameObject.Find("Canvas").transform;
            var clock = new GameObject("Clock").AddComponent<Image>().transform;
            clock.SetParent(canvas);
            var hourNeedle = ClockView<NeedleView>("HourNeedle", clock, TimeFragmentType.Hour);
            var minuteNeedle = ClockView<NeedleView>("MinuteNeedle", clock, TimeFragmentType.Minute);
            var hourDigits = DialDigits("HourDigits", clock, TimeFragmentType.Hour);
            var minuteDigits = DialDigits("MinuteDigits", clock, TimeFragmentType.Minute);
            var digital = new GameObject("Digital").AddComponent<Image>().gameObject.AddComponent<HiddenTriClic>();
            digital.transform.SetParent(canvas);
            var hour = ClockView<DigitView>("Hour", digital.transform, TimeFragmentType.Hour);
            var minute = ClockView<DigitView>("Minute", digital.transform, TimeFragmentType.Minute);
            Set(sandbox, "m_Views", new System.Collections.Generic.List<TimeView> { hourNeedle, minuteNeedle, hour, minute });
            Set(Set(Set(sandbox, "m_HourDigits", hourDigits), "m_MinuteDigits", minuteDigits), "m_Switch12H", digital);
            var hider = new GameObject("HideHour").AddComponent<Image>().gameObject.AddComponent<NeedleHider>();
            hider.transform.SetParent(canvas);
            Image("Feedback", hider.transform);
            Set(Set(hider, "m_needleLinked", hourNeedle.GetComponent<Image>()), "m_digitMapper", hourDigits);
            foreach (var (name, minutes) in new[] { ("ButtonHourPlus", 60), ("ButtonHourMinus", -60), ("ButtonMinutePlus", 5), ("ButtonMinuteMinus", -5) })
                Button(name, canvas).onClick.AddListener(() => sandbox.AddMinutes(minutes));
        }
    }
}
