/*
 * Covers several services: treatment reports that end the demo, the boot scene's screen
 * orientation, scene load and memory logging, the profiler's report, environment-dependent URIs
 * and unit conversion. Most tests start a Player.Session. The environment and unit tests build
 * their objects directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using TalreLin.Analytics;
using TalreLin.School.Demo;
using TalreLin.Treatments;
using TalreLin.UnitSystem;
using TreatmentsService;
using UnityEngine;
using UnityEngine.SceneManagement;
using VALROVIA.Diagnostics;
using Xunit;
using Zenject;
using Environment = TalreLin.Net.Environment;

namespace Tests
{
    public class ServicesTests
    {
        [Fact]
        public void TreatmentReportedToTheServiceEndsTheDemoOnTheNextQuery()
        {
            // The boot scene's TreatmentsManager talks to this local server because its URL is set
            // before the session starts; the using declaration disposes the server at the end.
            using var server = new TreatmentsServer(TreatmentsServer.FreePort());
            Player.Scenes.TreatmentsRootUrl = server.RootUrl;
            var player = new Player.Session();
            player.Start(Player.Scenes.Boot);
            var manager = ProjectContext.Instance.Container.Resolve<TreatmentsManager>();
            manager.SetAccountID("0123456789abcdef");
            var answers = new List<bool>();
            // Asked before any report, the query answers false; two frames give the server time to
            // reply.
            DemoManager.HasCompletedDemoQuery(manager).Subscribe(answers.Add);
            player.Run("frames 2");

            // The name is built from the app's major version, and the same name is used for the
            // report and for the search.
            string end = $"DBSchool.Demo{AppInfoUtility.GetVersionMajor()}.End";
            // The time includes milliseconds, and the assertion below expects them back.
            manager.ReportTreatment(end, new DateTime(2024, 5, 6, 7, 8, 9, 500, DateTimeKind.Utc));
            player.Run("frames 2");
            DemoManager.HasCompletedDemoQuery(manager).Subscribe(answers.Add);
            Treatment[] found = null;
            manager.SearchTreatments(end, "game", "progression").Subscribe(t => found = t);
            player.Run("frames 2");

            Assert.Equal(new[] { false, true }, answers);
            var treatment = Assert.Single(found);
            // DateTime equality compares ticks and ignores Kind, so the expected value without a
            // kind matches the reported UTC time, milliseconds included; the end date stays at its
            // default.
            Assert.Equal(("0123456789abcdef", new DateTime(2024, 5, 6, 7, 8, 9, 500)), (treatment.account_id, treatment.startDate));
            Assert.Equal(default, treatment.endDate);
        }

        [Fact]
        public void TheBootSceneTakesTheScreenOrientationOfTheSettings()
        {
            // Starting from the opposite values shows that the boot scene sets all three:
            // auto-rotation, portrait autorotation off and landscape-right autorotation on.
            Screen.orientation = ScreenOrientation.Portrait;
            Screen.autorotateToPortrait = true;
            var player = new Player.Session();
            player.Start(Player.Scenes.Boot);
            player.Run("frames 1");
            Assert.Equal((ScreenOrientation.AutoRotation, false, true), (Screen.orientation, Screen.autorotateToPortrait, Screen.autorotateToLandscapeRight));
        }

        [Fact]
        public void SceneLoadsAndTheMemoryAtStartAreLogged()
        {
            string output = Start.Output(() =>
            {
                var player = new Player.Session();
                player.Start(Player.Scenes.Boot);
                player.Run("frames 2");
                // The log line names the load mode, Single here, before the scene name.
                SceneManager.LoadScene("ScNoomTetris");
                player.Run("frames 2");
            });
            Assert.Contains("===> Scene loaded Single ScNoomTetris", output);
            Assert.Contains("MemoryInfo: Start()", output);
        }

        [Fact]
        public void ProfilingSessionReportsItsTreeAtTheEndAndASampleOverBudgetAtOnce()
        {
            new Player.Session();
            string output = Start.Output(() =>
            {
                Profiler.BeginSession();
                // The two Load samples merge into one node counted twice, about 20 ms in all.
                for (int i = 0; i < 2; i++)
                {
                    using (Profiler.BeginSample("Load"))
                    {
                        System.Threading.Thread.Sleep(10);
                    }
                }
                // Sleeping 40 ms against a 5 ms budget makes Parse print its warning as soon as
                // the sample closes, so the warning comes before the tree that EndSession prints.
                using (Profiler.BeginSample("Parse").SetBudget(5, ProfilingReport.Warning))
                {
                    System.Threading.Thread.Sleep(40);
                }
                Profiler.EndSession();
            });
            // RemoveEmptyEntries drops blank lines, so the indexes below count only printed lines.
            string[] lines = output.Split('\n', StringSplitOptions.RemoveEmptyEntries);
            Assert.StartsWith("Warning: > 100.00%", lines[0]);
            Assert.Contains("(00001x) Parse <color=yellow>-> (00001x > 0005 ms budget)!!", lines[0]);
            Assert.StartsWith("> ", lines[1]);
            // Children are indented four spaces, with milliseconds and counts zero-padded; Parse,
            // at about 40 ms, comes before Load at about 20 ms.
            Assert.Matches(@"^    > \d\d\.\d\d% \(00\d\d ms\) \(00001x\) Parse", lines[2]);
            Assert.Matches(@"^    > \d\d\.\d\d% \(00\d\d ms\) \(00002x\) Load", lines[3]);
            Assert.False(Profiler.Running);
        }

        [Fact]
        public void EnvironmentUriGivesTheAddressOfItsEnvironmentAndAMalformedAddressKeepsItsFault()
        {
            // Each case wraps a nested uri object; the environments are assigned afterwards
            // through reflection, on the private cases list and each case's public environment
            // field.
            var uri = JsonUtility.FromJson<TalreLin.Net.EnvironmentUri>(
                "{\"cases\":[{\"uri\":{\"uri\":\"http://127.0.0.1:3001/\"}},{\"uri\":{\"uri\":\"http://127.0.0.1:3002/\"}}]}");
            var production = ScriptableObject.CreateInstance<Environment>();
            var staging = ScriptableObject.CreateInstance<Environment>();
            // The cases' environment references, as the asset file gives them (the stand-in's JSON carries no references).
            var cases = (IList)typeof(TalreLin.Net.EnvironmentUri).GetField("cases", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(uri);
            cases[0].GetType().GetField("environment").SetValue(cases[0], production);
            cases[1].GetType().GetField("environment").SetValue(cases[1], staging);
            // Value returns the uri of the case whose environment is the current one, and throws
            // InvalidOperationException for an environment that no case has.
            uri.Environment = staging;
            Assert.Equal(new Uri("http://127.0.0.1:3002/"), uri.Value);
            uri.Environment = production;
            Assert.Equal(new Uri("http://127.0.0.1:3001/"), uri.Value);
            uri.Environment = ScriptableObject.CreateInstance<Environment>();
            Assert.Throws<InvalidOperationException>(() => uri.Value);

            // A malformed address gives a null Value and keeps the UriFormatException in Fault
            // instead of throwing.
            var malformed = JsonUtility.FromJson<TalreLin.Net.Uri>("{\"uri\":\"no address\"}");
            Assert.Equal((null, typeof(UriFormatException)), (malformed.Value, malformed.Fault?.GetType()));
        }

        [Fact]
        public void UnitSystemConvertsBothWaysAndAMeasurementTermTakesItsLongestUnit()
        {
            var length = ScriptableObject.CreateInstance<UnitSystem>();
            length.label = "Length";
            length.baseUnit = "m";
            length.elements = new List<UnitElement>
            {
                new UnitElement { unit = "m", factorToBase = 1f },
                new UnitElement { unit = "cm", factorToBase = 0.01f },
                new UnitElement { unit = "km", factorToBase = 1000f },
            };
            // 250 cm at factor 0.01 gives 2.5 m in the base unit, and ConvertValue goes back: 2.5
            // m is 250 cm.
            Assert.Equal(2.5f, length.GetBaseValue(250f, "cm"), 4);
            Assert.Equal(250f, length.ConvertValue(2.5f, "cm"), 4);
            // GetUnits gives the system's own units in their order; "old" from the list passed in
            // does not appear in the result.
            Assert.Equal(new[] { "m", "cm", "km" }, length.GetUnits(new List<string> { "old" }));
            // Assert.Throws needs the exact type, so an unknown unit throws Exception itself.
            Assert.Throws<Exception>(() => length.GetBaseValue(1f, "mm"));

            var calculator = ScriptableObject.CreateInstance<MeasurementOperationCalculator>();
            // Each term keeps its sign, so "-2m" stays one term and the "+" before 1m is dropped.
            Assert.Equal(new[] { "5m", "-2m", "1m" }, calculator.ParseMeasurementOperation("5m-2m+1m"));
            // -20 at factor 0.01 gives -0.2 m; "2.5m" is rejected.
            Assert.True(calculator.TryGetMeasurementTermBaseValue("-20cm", length, out float value));
            Assert.Equal(-0.2f, value, 4);
            Assert.False(calculator.TryGetMeasurementTermBaseValue("2.5m", length, out _));
        }
    }
}
