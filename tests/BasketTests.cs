/*
 * Drives the basket scene through Player.Session on an exercise written into its data file, then
 * drags items between the level's trays and checks tray counts, shown objects, the counter and the
 * OK or NotOK marker. Play writes the exercise, starts the scene and writes "47+35" back. Move
 * sends one drag per item and then waits once. Items and Shown read the scene afterwards. Each
 * test quits its own session at its end.
 */
using System;
using System.IO;
using UnityEngine;
using VALROVIA.Basket;
using Xunit;

namespace Tests
{
    public class BasketTests
    {
        /// <summary>
        /// Prefix of every tray path: Move and Items append a column and place to it, so "Col0/Top"
        /// becomes "Basket/Created/Level/Col0/Top".
        /// </summary>
        private const string Level = "Basket/Created/Level/";

        /// <summary>Plays the basket scene alone on an exercise ("47+35", "52-17") written into its data, as a user does.</summary>
        private static Player.Session Play(string exercise)
        {
            string data = Path.Combine(AppContext.BaseDirectory, "Resources", "Basket", "Exercise.txt");
            // Written before Start so the scene finds this exercise when it loads.
            File.WriteAllText(data, exercise);
            // A new Guid per call gives each session its own folder under the temp path.
            var player = new Player.Session(Path.Combine(Path.GetTempPath(), "basket-" + Guid.NewGuid()));
            player.Start("ScBasket");
            // Written back after the start, so any later start that writes nothing finds "47+35".
            File.WriteAllText(data, "47+35\n");
            return player;
        }

        /// <summary>Drags the items first..last of a column's prefix from one place of the level to another.</summary>
        private static void Move(Player.Session player, string prefix, int first, int last, string from, string to)
        {
            // Both bounds are inclusive: prefix "U" with first 1 and last 2 drags U1 and U2.
            for (int i = first; i <= last; i++)
            {
                player.Run("drag " + Level + from + "/" + prefix + i + " to " + Level + to);
            }
            // A single 1.5 s wait after the last drag, before the caller reads any count.
            player.Run("wait 1.5");
        }

        /// <summary>
        /// The default GetComponentsInChildren overload counts items on active objects only, the
        /// tray itself included.
        /// </summary>
        private static int Items(string tray) => Player.Session.Find(Level + tray).GetComponentsInChildren<BkItemBase>().Length;

        /// <summary>
        /// activeSelf is checked, not activeInHierarchy, so an object switched on under a hidden
        /// parent still counts as shown.
        /// </summary>
        private static bool Shown(string path) => Player.Session.Find(path).activeSelf;

        [Fact]
        public void TheTutorialHandShowsTheFirstItemThenTheScriptPlaysAnAdditionWithACarryToItsEnd()
        {
            var player = Play("47+35");
            player.Run("wait 11");
            Vector3 hand = Player.Session.Find("Tuto/Hand").transform.position;
            Vector3 first = Player.Session.Find(Level + "Col0/Top/U1").transform.position;
            Assert.True(Shown("Tuto/Hand"));
            // Only x and y are compared, to one decimal place, so the hand's depth does not
            // matter.
            Assert.Equal(first.x, hand.x, 1);
            Assert.Equal(first.y, hand.y, 1);

            foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "basket.txt")))
            {
                player.Run(line);
            }
            Assert.False(Shown("Tuto/Hand"));
            // Ten ones became the carried ten: 2 ones and 8 tens, the carry written on the circle.
            Assert.Equal(2, Items("Col0/Chest"));
            Assert.Equal(8, Items("Col1/Chest"));
            // The carried ten is written as 1 on the card of Transfo0.
            Assert.Equal(1, Player.Session.Find(Level + "Transfo0/Card").GetComponent<BkCard>().m_Value);
            // 47 + 35 = 82: two ones plus eight tens.
            Assert.Equal(82, Player.Session.Find("Basket/Counter").GetComponent<BkCounter>().GetNb());
            Assert.True(Shown("Basket/OK"));
            player.Quit();
        }

        [Fact]
        public void ASubtractionBorrowsTenFromTheTensAndCancelsOnlyWhileANegativeIsLeft()
        {
            // 52 - 17: U1 U2 and T1..T5 on top, seven negative ones and one negative ten below.
            var player = Play("52-17");
            player.Run("wait 1");
            // U1 and U2 meet two of the seven negative ones, which leaves five.
            Move(player, "U", 1, 2, "Col0/Top", "Col0/Bottom");
            // Breaking T1 on Transfo0 gives ten ones on top, because U1 and U2 have already left
            // it, and leaves four tens.
            Move(player, "T", 1, 1, "Col1/Top", "Transfo0");
            Assert.Equal(10, Items("Col0/Top"));
            Assert.Equal(4, Items("Col1/Top"));
            // Five of the new ones (U10 to U14) meet the five negative ones that are left.
            Move(player, "U", 10, 14, "Col0/Top", "Col0/Bottom");
            // T2 meets the single negative ten, so the minus sign is hidden.
            Move(player, "T", 2, 2, "Col1/Top", "Col1/Bottom");
            Assert.False(Shown("Basket/SignNeg/Minus"));

            // Nothing is left to cancel: the ten goes back on top.
            Move(player, "T", 3, 3, "Col1/Top", "Col1/Bottom");
            // T3 is back on top with T4 and T5.
            Assert.Equal(3, Items("Col1/Top"));

            // The chests then hold 5 ones and 3 tens, so the counter should read 35.
            Move(player, "U", 15, 19, "Col0/Top", "Col0/Chest");
            Move(player, "T", 3, 5, "Col1/Top", "Col1/Chest");
            player.Run("click Basket/Lid");
            player.Run("wait 6");
            Assert.True(Shown("Basket/OK"));
            Assert.Equal(35, Player.Session.Find("Basket/Counter").GetComponent<BkCounter>().GetNb());
            player.Quit();
        }

        [Fact]
        public void AWrongColumnIsMarkedAndTheBasketOpensAgainForItsCorrection()
        {
            // 23 + 14 with a ten (T2) left out of the tens' chest.
            var player = Play("23+14");
            player.Run("wait 1");
            // Three ones from the top and four from the bottom make the 7 ones of 23 + 14.
            Move(player, "U", 1, 3, "Col0/Top", "Col0/Chest");
            Move(player, "U", 4, 7, "Col0/Bottom", "Col0/Chest");
            Move(player, "T", 1, 1, "Col1/Top", "Col1/Chest");
            // T1 and T3 reach the chest but T2 does not, so the tens chest holds 2 where 3 are
            // needed.
            Move(player, "T", 3, 3, "Col1/Bottom", "Col1/Chest");
            player.Run("click Basket/Lid");
            player.Run("wait 4");
            Assert.True(Shown(Level + "Col0/Chest/Right"));
            Assert.True(Shown(Level + "Col1/Chest/Wrong"));
            Assert.True(Shown("Basket/NotOK"));

            // Adding the missing T2 and closing the lid again clears the Wrong mark and shows OK.
            Move(player, "T", 2, 2, "Col1/Top", "Col1/Chest");
            player.Run("click Basket/Lid");
            player.Run("wait 6");
            Assert.False(Shown(Level + "Col1/Chest/Wrong"));
            Assert.True(Shown("Basket/OK"));
            player.Quit();
        }
    }
}
