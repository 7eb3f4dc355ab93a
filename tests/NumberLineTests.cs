using System;
using System.IO;
using System.Linq;
using UnityEngine.UI;
using VALROVIA.NumberLine;
using VALROVIA.NumberLine.Strategy;
using VALROVIA.NumericalInputTemporary;
using Xunit;
using Session = Player.Session;

namespace Tests
{
    public class NumberLineTests
    {
        /// <summary>
        /// Find looks objects up in the running session, so this only works after Start.
        /// </summary>
        private static string Equation(string name) => Session.Find("Canvas/Equations/" + name).GetComponent<Text>().text;

        private static Session Start()
        {
            // Each session gets its own temporary folder, so saved state does not carry from one
            // test to the next.
            var player = new Session(Path.Combine(Path.GetTempPath(), "numberline-" + Guid.NewGuid()));
            player.Start("ScToolNumberLine");
            return player;
        }

        [Fact]
        public void TwoJumpsFromZeroAnsweredOnTheKeypadShowSevenPlusFiveIsTwelveAndTheLineZoomsAndMoves()
        {
            var player = Start();
            // Each line of the script file copied next to the tests is one player command.
            foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "numberline.txt")))
            {
                player.Run(line);
            }

            Assert.Equal("0 + 7 + 5 = 12", Equation("Full"));
            Assert.Equal("0 + 12 = 12", Equation("Short"));
            // The points are the start and each landing: 0, then 0 + 7, then 7 + 5.
            Assert.Equal(new[] { 0d, 7d, 12d }, Session.Find("Strategy").GetComponent<StrategyManager>().CurrentStrategy.Points.Select(p => p.FullValue));
            var controller = Session.Find("NumberLine").GetComponent<NumberLineController>();
            // After the moves the graduation stays at units, and the origin has been moved left
            // past -30.
            Assert.Equal(0, controller.GradutationTenPower);
            Assert.True(controller.OriginPosition < -30);
            player.Quit();
        }

        [Fact]
        public void ThreeWheelNotchesAFewFramesApartAreOneScrollThatChangesTheTenPower()
        {
            var player = Start();
            player.Run("frames 3");
            var controller = Session.Find("NumberLine").GetComponent<NumberLineController>();
            Assert.Equal(0, controller.GradutationTenPower);
            for (int i = 0; i < 3; i++)
            {
                // The three notches, three frames apart, count as one scroll, so the ten power
                // goes up by exactly one.
                player.Run("scroll -1");
                player.Run("frames 3");
            }
            // The wait lets the scroll end before the ten power is read.
            player.Run("wait 1");
            Assert.Equal(1, controller.GradutationTenPower);
            player.Quit();
        }

        [Fact]
        public void AWrongAnswerIsRefusedAndTheLandingValueStaysHiddenUntilItsMarkIsClicked()
        {
            var player = Start();
            player.Run("click NumberLine/Line");
            player.Run("wait 0.3");
            player.Run("click Strategy/DragPoint/Feedback/Controls/Validate");
            player.Run("drag Strategy/DragPointCreator 453.6 0");
            player.Run("wait 0.3");
            player.Run("click Strategy/DragPoint/Feedback/Controls/Validate");
            var keypad = Session.Find("Canvas/Keypad").GetComponent<NumericalKeyboard>();
            var strategy = Session.Find("Strategy").GetComponent<StrategyManager>();

            // 8 is a wrong jump: the keypad stays open and only the starting point exists.
            player.Run("click Canvas/Keypad/Button8");
            player.Run("click Canvas/Keypad/Validate");
            Assert.True(keypad.IsOpen);
            Assert.Single(strategy.CurrentStrategy.Points);

            player.Run("click Canvas/Keypad/Button7");
            player.Run("click Canvas/Keypad/Validate");
            Assert.False(keypad.IsOpen);
            // The landing is accepted, but its value shows "?" in both the equation and the mark
            // until the mark is clicked.
            Assert.Equal(7d, strategy.LastPoint.FullValue);
            Assert.Equal("0 + 7 = ?", Equation("Full"));
            Assert.Equal("?", Session.Find("Strategy/Marks/HeadMark1/Value").GetComponent<UnityEngine.TextMesh>().text);

            player.Run("click Strategy/Marks/HeadMark1");
            Assert.Equal("0 + 7 = 7", Equation("Full"));
            Assert.Equal("7", Session.Find("Strategy/Marks/HeadMark1/Value").GetComponent<UnityEngine.TextMesh>().text);
            player.Quit();
        }

        [Fact]
        public void ABackwardTargetJumpTakesItsRightAnswerAfterAWrongOne()
        {
            var player = Start();
            // The script is replayed up to its first mark check, which leaves the strategy
            // standing at 12.
            foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "numberline.txt")).TakeWhile(l => !l.StartsWith("tree Strategy/Marks")))
            {
                player.Run(line);
            }
            // A click on the line from 12 targets 0: the keypad asks for the jump, 12 - ? = 0, its sign fixed to minus.
            player.Run("click NumberLine/Line");
            player.Run("wait 0.5");
            player.Run("click Strategy/GoButton");
            player.Run("wait 0.5");
            var keypad = Session.Find("Canvas/Keypad").GetComponent<NumericalKeyboard>();
            player.Run("click Canvas/Keypad/Button8");
            player.Run("click Canvas/Keypad/Validate");
            Assert.True(keypad.IsOpen);

            // The digits 1 and 2 read as -12 because the sign is fixed to minus, and 12 - 12 = 0.
            player.Run("click Canvas/Keypad/Button1");
            player.Run("click Canvas/Keypad/Button2");
            Assert.Equal(-12d, keypad.CurrentValue);
            player.Run("click Canvas/Keypad/Validate");
            Assert.False(keypad.IsOpen);
            player.Quit();
        }
    }
}
