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
        /// <summary>Runs the Player script's lines (up to its quit), calling check after each.</summary>
        private static void Play(string folder, string script, Action<string, Player.Session> check)
        {
            var player = new Player.Session(folder);
            player.Start(Player.Scenes.Boot);
            foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, script)).Where(l => !l.StartsWith("#")))
            {
                if (line == "quit") break;
                player.Run(line);
                check(line, player);
            }
            player.Quit();
        }

        /// <summary>The progression saved under the name, as the profile holds it once the app is opened again.</summary>
        private static ActivityProgression Saved(string folder, string name)
        {
            var player = new Player.Session(folder);
            player.Start(Player.Scenes.Boot);
            player.Run("wait 2");
            var saved = Start.ContainerOf("ProfileContext").Resolve<ProgressionStatusManager>().GetProgression(name);
            player.Quit();
            Directory.Delete(folder, true);
            return saved;
        }

        private static string Folder() => Path.Combine(Path.GetTempPath(), "actf-" + Guid.NewGuid());

        private static string Text(string path) => Player.Session.Find(path).GetComponent<Text>().text;

        [Fact]
        public void TheTimeCardSetsItsClockByTheButtonsSwitchesTo12HoursOnADoublePressAndSavesOnLeaving()
        {
            string folder = Folder();
            int trees = 0;
            Play(folder, "time.txt", (line, player) =>
            {
                if (!line.StartsWith("tree")) return;
                trees++;
                if (trees == 1)
                    Assert.Equal(("14", "30"), (Text("Canvas/Digital/Hour"), Text("Canvas/Digital/Minute")));
                else if (trees == 2)
                {
                    Assert.Equal(("15", "20"), (Text("Canvas/Digital/Hour"), Text("Canvas/Digital/Minute")));
                    Assert.Equal(240f, Player.Session.Find("Canvas/Clock/MinuteNeedle").transform.localEulerAngles.z, 2);
                    var clock = UnityEngine.Object.FindObjectOfType<TimeSandboxManager>();
                    Assert.Equal((15, 20, false), (clock.GetRoundedClock().Hour, clock.GetRoundedClock().Minute, clock.DisplayIs12()));
                }
                else if (trees == 3)
                    Assert.Equal(("03", "20"), (Text("Canvas/Digital/Hour"), Text("Canvas/Digital/Minute")));
                else
                {
                    Assert.False(Player.Session.Find("Canvas/Clock/HourNeedle").GetComponent<Image>().enabled);
                    Assert.False(Player.Session.Find("Canvas/Clock/HourDigits").activeSelf);
                    Assert.Equal("0", Text("Canvas/Clock/HourDigits/Digit_24"));
                }
            });
            Assert.IsType<ActivitySandboxProgression>(Saved(folder, "Gym_Time_Sandbox_Default"));
        }
    
        private static string[] Values(string chart) =>
            Player.Session.Find("Canvas/Main/Views/" + chart + "/Content").GetComponentsInChildren<Text>().Where(t => t.name == "Value").Select(t => t.text).ToArray();

        [Fact]
        public void TheStatCardCountsCategoriesDeletesAHeldOneInTheBinAndKeepsItsSnapshotsUnderStatSnapshots()
        {
            string folder = Folder();
            int trees = 0;
            Play(folder, "stat.txt", (line, player) =>
            {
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
                    Assert.Equal((2, 1, 0), (state.Snapshots.Count(), state.Snapshots.First().Slots.Count(), state.Current.Slots.Count()));
                }
                else if (trees == 7)
                    // Opened again: the saved snapshots, the first with its category counted 2.
                    Assert.Equal(new[] { "2" }, Values("Bars"));
            });
            Assert.Contains(Directory.GetFiles(folder, "*.json", SearchOption.AllDirectories), f => File.ReadAllText(f).Contains("\"" + StatSaveMgr.StorageKey + "\""));
            Directory.Delete(folder, true);
        }
    
        [Fact]
        public void TheTimeMiniGameCardShowsTheRunningClockSetsTheDayFromTheCalendarAndStopsItWhileThePhotoCameraIsOpen()
        {
            string folder = Folder();
            System.DateTime Clock() => DateTimeManager.GetInstance().GetDateTime();
            string Shown() => Text("Canvas/Time/Hours") + ":" + Text("Canvas/Time/Minutes") + ":" + Text("Canvas/Time/Seconds");
            string Of(System.DateTime t) => t.Hour + ":" + t.Minute + ":" + t.Second;
            System.DateTime stopped = default;
            int trees = 0;
            Play(folder, "timegame.txt", (line, player) =>
            {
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
                    Assert.Equal((15, "15"), (Clock().Day, Text("Canvas/Date/DayText")));
                else if (trees == 3)
                    Assert.Equal(Of(stopped), Of(Clock()));
                else if (trees == 5)
                {
                    Assert.True(Player.Session.Find("Canvas/Time").activeSelf);
                    Assert.InRange((Clock() - stopped).TotalSeconds, 2, 2.1);
                    Assert.Equal(Of(Clock()), Shown());
                }
            });
            Directory.Delete(folder, true);
        }
    }
}
