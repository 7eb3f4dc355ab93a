/*
 * Plays the grouping machine quiz from boot through Player.Session in a fresh folder. The first
 * test signs in with a list of clicks, places apples on the machine's platforms and validates
 * twice. The second replays groupingmachinequiz-keypad.txt and checks the keypad between lines.
 * Each test then loads ProgressionStatusManager from the profile context to check the saved
 * progression, quits and deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TalreLin.School.Core.Activities.Quiz;
using TalreLin.School.Core.Progression;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class GroupingMachineQuizTests
    {
        [Fact]
        public void TheGroupingMachineQuizTakesSixApplesMadeIntoThreeTimesTwoCountsAnUnfinishedMachineAndSavesItsStars()
        {
            string folder = Path.Combine(Path.GetTempPath(), "groupingmachinequiz-" + Guid.NewGuid());
            var player = new Player.Session(folder);
            player.Start(Player.Scenes.Boot);
            // Signs in as a teacher, picks the product, moves the basic session right twice and
            // opens the quiz card.
            foreach (string line in new[] { "frames 2", "click Canvas/Login/NameField", "type Mia", "click Canvas/Login/TeacherToggle",
                "click Canvas/Login/ButtonSignIn", "frames 2", "click Canvas/ProductViewer/Buttons/ProductChoiceButton(Clone)", "wait 2",
                "click Canvas/Hub/SessionBasic/ButtonRight", "click Canvas/Hub/SessionBasic/ButtonRight",
                "click Canvas/Hub/SessionBasic/Basic/Content/Gym_GroupingMachine_Quiz", "wait 1" })
                player.Run(line);
            Assert.True(SceneManager.GetSceneByName("ScGroupingMachine_Quiz").isLoaded);
            // The expression shows in maths symbols, and the speaker button reads it through the text-to-speech manager (the log's).
            Assert.Equal("3×2", Player.Session.Find("Canvas/QuizTextBox/NumericalQuestion").GetComponent<Text>().text);
            // Start.Output captures what the click writes; the text is trimmed before the
            // comparison.
            Assert.Equal("3×2", Start.Output(() => player.Run("click Canvas/QuizTextBox/ButtonSpeak")).Trim());
            string[] platforms = { "RootPlatform", "platform1", "platform2" };

            // Three apples on the machine, three left loose: wrong, and the question stays.
            for (int apple = 1; apple <= 3; apple++)
                player.Run($"drag Apple(Clone)#{apple} to Machine/{platforms[(apple - 1) / 2]}/HoverLowerLimit");
            player.Run("click Canvas/QuizTextBox/ButtonValidate");
            player.Run("wait 1");
            // GameObject.Find returns null because no result popup exists yet.
            Assert.Null(UnityEngine.GameObject.Find("Canvas/QuizResult(Clone)"));

            // Two apples on each platform: right, and the quiz of one question ends.
            for (int apple = 4; apple <= 6; apple++)
                player.Run($"drag Apple(Clone)#{apple} to Machine/{platforms[(apple - 1) / 2]}/HoverLowerLimit");
            player.Run("click Canvas/QuizTextBox/ButtonValidate");
            player.Run("wait 2");
            Assert.NotNull(UnityEngine.GameObject.Find("Canvas/QuizResult(Clone)"));

            var progressions = Start.ContainerOf("ProfileContext").Resolve<ProgressionStatusManager>();
            progressions.Load();
            // The key ends in "_Default"; the cast throws if the stored progression is of another
            // type.
            var saved = (ActivityQuizProgression)progressions.GetProgression("Gym_GroupingMachine_Quiz_Default");
            Assert.Equal(1f, saved.progression);
            Assert.Equal(1, saved.stars);
            // The one refused validation is recorded as errors [1].
            Assert.Equal(new List<int> { 1 }, saved.errors);

            // The popup's buttons come 1.7 s after it shows (0.7 s after the answer), as for every quiz; Continue goes home.
            player.Run("wait 0.5");
            player.Run("click Canvas/QuizResult(Clone)/ButtonContinue");
            player.Run("frames 3");
            Assert.True(SceneManager.GetSceneByName("ScHubProgression").isLoaded);
            Assert.False(SceneManager.GetSceneByName("ScGroupingMachine_Quiz").isLoaded);
            player.Quit();
            // Deleted recursively, after Quit.
            Directory.Delete(folder, true);
        }

        [Fact]
        public void TheHowMuchConfigurationTakesTheTotalOnTheKeypadRefusingAWrongOneAndAskingAgain()
        {
            string folder = Path.Combine(Path.GetTempPath(), "groupingmachinequiz-" + Guid.NewGuid());
            var player = new Player.Session(folder);
            player.Start(Player.Scenes.Boot);
            // A Func, so each call looks the keypad up again in the current scene.
            var keypad = (System.Func<TalreLin.NumericalInput.Inputs.UIntNumericalTextInput>)(() =>
                Player.Session.Find("NumericalInputCanvas/Keypad").GetComponent<TalreLin.NumericalInput.Inputs.UIntNumericalTextInput>());
            foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "groupingmachinequiz-keypad.txt")))
            {
                // Checked before the erase line runs, so it reads the state left by the lines
                // before it.
                if (line == "click NumericalInputCanvas/Keypad/Panel/ButtonErase")
                {
                    // 5 was refused: one error counted, and the keypad is still asking.
                    Assert.True(keypad().Visible);
                    Assert.Null(UnityEngine.GameObject.Find("Canvas/QuizResult(Clone)"));
                }
                // Stops at "quit" so the session stays open for the checks after the loop.
                if (line == "quit") break;
                player.Run(line);
                // Checked after the tree line has run.
                if (line == "tree Canvas/QuizTextBox")
                {
                    // The expression line is empty here; the question line's own speaker reads it.
                    Assert.Equal("", Start.Text("Canvas/QuizTextBox/NumericalQuestion"));
                    Assert.Equal("How much is it in total?", Start.Output(() => player.Run("click Canvas/QuizTextBox/Question/ButtonSpeak")).Trim());
                }
            }
            Assert.False(keypad().Visible);
            Assert.NotNull(UnityEngine.GameObject.Find("Canvas/QuizResult(Clone)"));
            var progressions = Start.ContainerOf("ProfileContext").Resolve<ProgressionStatusManager>();
            progressions.Load();
            // This configuration saves its result under the "_HowMuch" key.
            var saved = (ActivityQuizProgression)progressions.GetProgression("Gym_GroupingMachine_Quiz_HowMuch");
            Assert.Equal(1f, saved.progression);
            Assert.Equal(new List<int> { 1 }, saved.errors);
            player.Quit();
            Directory.Delete(folder, true);
        }
    }
}
