/*
 * These tests cover the place value tool through a Player session. Pipe clicks and typed numbers
 * spawn cubes, and selecting a cube brings cloned Break or Group buttons under Canvas/Buttons.
 * Those buttons trade cubes between places, and the per-place text readouts are checked after each
 * trade. TenUnits builds the shared starting state of one ten broken into ten units. Other tests
 * check the cap dialog when a number is too large, and the keypad in the decimal scene.
 */
using Player;
using TalreLin.NumericalInput;
using UnityEngine.UI;
using Xunit;
using Zenject;

namespace Tests
{
    public class ToolsPlaceValueTests
    {
        /// <summary>
        /// Readout returns the Text of the readout object named after a place, such as Units or
        /// Tens.
        /// </summary>
        private static string Readout(string place) => Session.Find("Canvas/Readout/" + place).GetComponent<Text>().text;

        /// <summary>The tool scene with a ten spawned from its pipe and broken into ten units through the Player's pointer.</summary>
        private static Session TenUnits()
        {
            var player = new Session();
            player.Start("ScToolPlaceValue");
            // Two frames are run before the first click.
            player.Run("frames 2");
            player.Run("click Canvas/Pipes/Tens");
            player.Run("wait 1");
            // The Tens pipe click spawns one ten and no units.
            Assert.Equal(("0", "1"), (Readout("Units"), Readout("Tens")));
            // Cube_1_0 is the ten just spawned; selecting it brings the break button, whose
            // "(Clone)" name comes from being instantiated.
            player.Run("click PlaceValue/Cube_1_0");
            player.Run("frames 2");
            player.Run("click Canvas/Buttons/ButtonBreak(Clone)");
            player.Run("wait 1");
            return player;
        }

        [Fact]
        public void TenUnitCubesDraggedTogetherAndConfirmedBecomeOneTenAndTheReadoutShowsIt()
        {
            var player = TenUnits();
            // Broken, the ten is ten units and no tens.
            Assert.Equal(("10", "0"), (Readout("Units"), Readout("Tens")));

            // The drag from the first unit cube to Cube_0_9 gathers the ten units, which brings
            // the group button.
            player.Run("drag PlaceValue/Cube_0_0 to PlaceValue/Cube_0_9");
            player.Run("frames 2");
            player.Run("click Canvas/Buttons/ButtonGroup(Clone)");
            player.Run("wait 1");

            // Grouping turns the ten units back into one ten: Cube_1_0 is active again and unit
            // Cube_0_5 is not.
            Assert.Equal(("0", "1"), (Readout("Units"), Readout("Tens")));
            Assert.True(Session.Find("PlaceValue/Cube_1_0").activeSelf);
            Assert.False(Session.Find("PlaceValue/Cube_0_5").activeSelf);
            player.Quit();
        }

        [Fact]
        public void FewerThanTenGatheredUnitsAreNotOfferedATrade()
        {
            var player = TenUnits();

            // This drag ends at Cube_0_4, so fewer than ten units are gathered.
            player.Run("drag PlaceValue/Cube_0_0 to PlaceValue/Cube_0_4");
            player.Run("frames 2");

            // Only the break's button is there: no trade is offered.
            Assert.Equal(1, Session.Find("Canvas/Buttons").transform.childCount);
            // With no trade made, the readouts keep the ten units from the break.
            Assert.Equal(("10", "0"), (Readout("Units"), Readout("Tens")));
            player.Quit();
        }

        [Fact]
        public void InContextualModeABrokenHundredsTensAreNotOfferedAnotherBreak()
        {
            var player = new Session();
            player.Start("ScToolPlaceValue");
            player.Run("frames 2");
            player.Run("click Canvas/Pipes/Hundreds");
            player.Run("wait 1");
            // Cube_2_0 is the hundred; breaking it gives 10 tens, as the readout below shows.
            player.Run("click PlaceValue/Cube_2_0");
            player.Run("frames 2");
            player.Run("click Canvas/Buttons/ButtonBreak(Clone)");
            player.Run("wait 1");

            // Only the used break button is there: the scene's downscaler is Contextual, not ContextualChained.
            Assert.Equal(1, Session.Find("Canvas/Buttons").transform.childCount);
            Assert.Equal(("0", "10"), (Readout("Units"), Readout("Tens")));
            player.Quit();
        }

        /// <summary>The tool scene with the number written in the place's pipe and the pipe clicked.</summary>
        private static void Write(Session player, string place, string number)
        {
            // Write selects the pipe's input, types the number, then clicks the pipe itself to
            // spawn it.
            player.Run("click Canvas/Pipes/" + place + "/Input");
            player.Run("type " + number);
            player.Run("click Canvas/Pipes/" + place);
            player.Run("wait 1");
        }

        [Fact]
        public void NumbersWrittenInThePipesAndABrokenHundredKeepTheirWholeValue()
        {
            var player = new Session();
            player.Start("ScToolPlaceValue");
            player.Run("frames 2");
            Write(player, "Units", "25");
            Write(player, "Hundreds", "112");
            player.Run("click PlaceValue/Cube_2_0");
            player.Run("frames 2");
            player.Run("click Canvas/Buttons/ButtonBreak(Clone)");
            player.Run("wait 1");

            // The total value 25 + 112 = 137 is kept after the hundred is broken: 27 units + 11
            // tens = 27 + 110.
            Assert.Equal(("27", "11", "0"), (Readout("Units"), Readout("Tens"), Readout("Hundreds")));
            player.Quit();
        }

        [Fact]
        public void ANumberOverTheCapOpensTheChoiceDialogWithWhatIsLeft()
        {
            var player = new Session();
            player.Start("ScToolPlaceValue");
            player.Run("frames 2");
            Write(player, "Hundreds", "200");
            Write(player, "Units", "900");

            // After 200 is spawned, 900 more goes over the cap of 1000, so the dialog offers 1000
            // - 200 = 800.
            Assert.Equal("You can use at most 1000 pipes.\n800 pipes left", Session.Find("Canvas/Dialogs/Choice/message").GetComponent<Text>().text);
            player.Quit();
        }

        [Fact]
        public void InNegativeModeTheKeypadValueTypedForACubePipeShowsInThousandths()
        {
            var player = new Session();
            // This test uses the decimal variant of the scene instead of ScToolPlaceValue.
            player.Start("ScToolPlaceValueDecimal");
            player.Run("frames 2");
            player.Run("click Canvas/Pipes/Units");
            player.Run("click Canvas/Write");
            // The keypad's request, as the written input style shows it (no code of the game requests it for a pipe yet).
            ProjectContext.Instance.Container.Resolve<NumericalInputMultiplexer>().RequestInput<uint>(0u);
            player.Run("click NumericalInputCanvas/Keypad/Panel/Button4");
            player.Run("click NumericalInputCanvas/Keypad/Panel/Button2");

            // Keys 4 then 2 give 42, which the screen shows as 42 thousandths, 0.042.
            Assert.Equal("0.042", Session.Find("NumericalInputCanvas/Keypad/Panel/Screen").GetComponent<Text>().text);
            player.Quit();
        }
    }
}
