using System;
using System.IO;
using System.Linq;
using TalreLin.School.Activities.StatSandbox.Storage;
using TalreLin.School.Activities.Time_MiniGame.DateTime;
using TalreLin.School.Activities.Time_Sandbox;
using TalreLin.School.Core.Activities;
using TalreLin.School.Core.Activities.Sandbox;
using TalreLin.School.Core.Progression;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class ActivitiesFTests
    {
        [Fact]
        public void TheTimeCardSetsItsClockByTheButtonsSwitchesTo12HoursOnATriplePressAndSavesOnLeaving()
        {
            string folder = Start.Folder();
            int trees = 0;
            Start.Play(folder, "time.txt", (line, player) =>
            {
                // Only tree lines are counted, so each branch is tied to the position of its tree
                // line in time.txt.
                if (!line.StartsWith("tree")) return;
                trees++;
                if (trees == 1)
                    Assert.Equal(("14", "30"), (Start.Text("Canvas/Digital/Hour"), Start.Text("Canvas/Digital/Minute")));
                else if (trees == 2)
                {
                    Assert.Equal(("15", "20"), (Start.Text("Canvas/Digital/Hour"), Start.Text("Canvas/Digital/Minute")));
                    // Worked: 20 minutes × 6° = 120° clockwise. That is −120° about z, which
                    // localEulerAngles reads back in [0, 360) as 240.
                    Assert.Equal(240f, Player.Session.Find("Canvas/Clock/MinuteNeedle").transform.localEulerAngles.z, 2);
                    var clock = UnityEngine.Object.FindObjectOfType<TimeSandboxManager>();
                    Assert.Equal((15, 20, false), (clock.GetRoundedClock().Hour, clock.GetRoundedClock().Minute, clock.DisplayIs12()));
                }
                else if (trees == 3)
                    Assert.Equal(("03", "20"), (Start.Text("Canvas/Digital/Hour"), Start.Text("Canvas/Digital/Minute")));
                else
                {
                    Assert.False(Player.Session.Find("Canvas/Clock/HourNeedle").GetComponent<Image>().enabled);
                    Assert.False(Player.Session.Find("Canvas/Clock/HourDigits").activeSelf);
                    Assert.Equal("0", Start.Text("Canvas/Clock/HourDigits/Digit_24"));
                }
            });
            Assert.IsType<ActivitySandboxProgression>(Start.Saved(folder, "Gym_Time_Sandbox_Default"));
        }
    
        /// <summary>
        /// Collects the texts of the descendants named "Value", in hierarchy order.
        /// </summary>
        private static string[] Values(string chart) =>
            Player.Session.Find("Canvas/Main/Views/" + chart + "/Content").GetComponentsInChildren<Text>().Where(t => t.name == "Value").Select(t => t.text).ToArray();

        [Fact]
        public void TheStatCardCountsCategoriesDeletesAHeldOneInTheBinAndKeepsItsSnapshotsUnderStatSnapshots()
        {
            string folder = Start.Folder();
            int trees = 0;
            Start.Play(folder, "stat.txt", (line, player) =>
            {
                // This check sits before the tree filter below, because "up" lines would otherwise
                // be dropped by the return.
                if (line == "up Canvas/Main/Views/Percents/Content/Item(Clone)")
                    // Held a second in the bin: the first category is gone.
                    Assert.Equal(new[] { "0%" }, Values("Percents"));
                if (!line.StartsWith("tree")) return;
                trees++;
                if (trees == 2)
                    Assert.Equal(new[] { "2", "0" }, Values("Bars"));
                else if (trees == 3)
                    Assert.Equal(new[] { "100%", "0%" }, Values("Percents"));
                else if (trees == 5)
                {
                    var state = UnityEngine.Object.FindObjectOfType<StatSaveMgr>().State;
                    // Worked: two snapshots, the first holding one category slot, and the current
                    // state left empty.
                    Assert.Equal((2, 1, 0), (state.Snapshots.Count(), state.Snapshots.First().Slots.Count(), state.Current.Slots.Count()));
                }
                else if (trees == 7)
                    // Opened again: the saved snapshots, the first with its category counted 2.
                    Assert.Equal(new[] { "2" }, Values("Bars"));
            });
            // The storage key is searched for in quotes across every JSON file under the folder,
            // so it must be written as a JSON string.
            Assert.Contains(Directory.GetFiles(folder, "*.json", SearchOption.AllDirectories), f => File.ReadAllText(f).Contains("\"" + StatSaveMgr.StorageKey + "\""));
            Directory.Delete(folder, true);
        }
    
        [Fact]
        public void TheTimeMiniGameCardShowsTheRunningClockSetsTheDayFromTheCalendarAndStopsItWhileThePhotoCameraIsOpen()
        {
            string folder = Start.Folder();
            // Of writes numbers without padding, so the three displayed fields must match that
            // form for the equality below to hold.
            System.DateTime Clock() => DateTimeManager.GetInstance().GetDateTime();
            string Shown() => Start.Text("Canvas/Time/Hours") + ":" + Start.Text("Canvas/Time/Minutes") + ":" + Start.Text("Canvas/Time/Seconds");
            string Of(System.DateTime t) => t.Hour + ":" + t.Minute + ":" + t.Second;
            System.DateTime stopped = default;
            int trees = 0;
            Start.Play(folder, "timegame.txt", (line, player) =>
            {
                // The camera click is checked only after the second tree line, where the paused
                // time is captured. Until then stopped holds its default.
                if (line == "click Canvas/ButtonCamera" && trees == 2)
                {
                    Assert.False(Player.Session.Find("Canvas/Time").activeSelf);
                    Assert.True(DateTimeManager.GetInstance().Paused);
                    stopped = Clock();
                }
                if (!line.StartsWith("tree")) return;
                trees++;
                if (trees == 1)
                    Assert.Equal(Of(Clock()), Shown());
                else if (trees == 2)
                    Assert.Equal((15, "15"), (Clock().Day, Start.Text("Canvas/Date/DayText")));
                else if (trees == 3)
                    Assert.Equal(Of(stopped), Of(Clock()));
                else if (trees == 5)
                {
                    Assert.True(Player.Session.Find("Canvas/Time").activeSelf);
                    // About 2 s must separate the clock from the stop time; the extra 0.1 s is
                    // margin for frame timing.
                    Assert.InRange((Clock() - stopped).TotalSeconds, 2, 2.1);
                    Assert.Equal(Of(Clock()), Shown());
                }
            });
            Directory.Delete(folder, true);
        }
    }
}
