using System;
using System.IO;
using System.Linq;
using TalreLin.School.Core.Activities.Sandbox;
using TalreLin.School.Core.Progression;
using TalreLin.School.Core.Tools.MoneyMachine;
using TalreLin.School.Core.Tools.NumBox;
using TalreLin.School.Core.Tools.Pipes;
using TalreLin.School.Core.Valuables.Scripts;
using TalreLin.Zenject.SceneContextHierarchy;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Zenject;

namespace Tests
{
    public class ActivitiesETests
    {
        /// <summary>
        /// Counts only active objects at the scene root with exactly this name. Clones still held
        /// under a pipe, shelf or box have a parent, so they are left out.
        /// </summary>
        private static int Loose<T>(string name) where T : Component =>
            UnityEngine.Object.FindObjectsOfType<T>().Count(c => c.name == name && c.transform.parent == null);

        [Fact]
        public void TheSquare100CardKeepsItsConfigsPipesWhoseNoomsTheHundredBoxCountsUpToTheCapAndSavesOnLeaving()
        {
            string folder = Start.Folder();
            // Each check runs only when a script line matches this text exactly. If a line in
            // square100.txt is renamed, its check is skipped without failing.
            Start.Play(folder, "square100.txt", (line, player) =>
            {
                if (line == "frames 3")
                {
                    // At the third frame only the tens pipe may be active, so every Noom made
                    // below comes in tens.
                    Assert.False(Player.Session.Find("Pipes/Pipe_Nums").activeSelf);
                    Assert.True(Player.Session.Find("Pipes/Pipe_Nums10").activeSelf);
                }
                else if (line == "tree Box/Counter")
                {
                    Assert.Equal("21", Start.Text("Box/Counter/Text"));
                    // 79 more may be made: seven tens, and the eighth is refused.
                    for (int i = 0; i < 8; i++) PointerDevice.Click(Player.Session.Find("Pipes/Pipe_Nums10"));
                    // Worked: 21 + 7 × 10 = 91. An eighth ten would give 101, which is past the
                    // cap of 100, so it is refused.
                    Assert.Equal(7, Loose<Valuable>("Noom(Clone)"));
                }
            });
            // The save key is checked only after Play returns, once the card has been left.
            Assert.NotNull(Start.Saved(folder, "Gym_Square100_Sandbox_Default"));
        }

        [Fact]
        public void TheSquare100_2CardChainsTwoBoxesTheFullFirstPassingATenOnWithTheSharedCounter()
        {
            string folder = Start.Folder();
            Start.Play(folder, "square100-2.txt", (line, player) =>
            {
                if (line == "tree Counter")
                {
                    Assert.Equal(16, UnityEngine.Camera.main.orthographicSize);
                    // The shared counter shows the sum across both boxes: 100 in the full first
                    // box plus 10 passed on to its clone.
                    Assert.Equal("110", Start.Text("Counter/Text"));
                    Assert.Equal(100, Player.Session.Find("Box").GetComponent<NumBox100>().Value);
                    Assert.Equal(10, Player.Session.Find("Box(Clone)").GetComponent<NumBox100>().Value);
                    // The first box's own counter is hidden once the shared counter takes over.
                    Assert.False(Player.Session.Find("Box/Counter").activeSelf);
                }
            });
            Assert.NotNull(Start.Saved(folder, "Gym_Square100-2_Sandbox_Default"));
        }

        [Fact]
        public void TheStoryCardMakesOnePipePerValuableNamedSharingTheCapOfTen()
        {
            string folder = Start.Folder();
            int frames = 0;
            Start.Play(folder, "story.txt", (line, player) =>
            {
                // Because && short-circuits, the count advances only on "frames 2" lines. The
                // check runs at the third of them.
                if (line == "frames 2" && ++frames == 3)
                {
                    Assert.Equal(10, Loose<Valuable>("pomme(Clone)"));
                    // The row's cap is reached: the cars' pipe makes nothing.
                    var pipes = Player.Session.Find("Pipes").GetComponent<MultiPipeBase>().PipeList;
                    // The prefab name is asserted before the click, so a reordered PipeList fails
                    // here instead of clicking the wrong pipe.
                    Assert.Equal("voiture", pipes[1].m_OutPutPrefab.name);
                    PointerDevice.Click(pipes[1].gameObject);
                    Assert.Equal(0, Loose<Valuable>("voiture(Clone)"));
                }
            });
            Assert.NotNull(Start.Saved(folder, "Gym_Story_Sandbox_Default"));
        }

        [Fact]
        public void TheVendingCardSellsAnItemOnlyForEnoughMoneyInTheMachineAndGivesTheRestBack()
        {
            string folder = Start.Folder();
            VendingMachine machine = null;
            int changes = 0;
            Start.Play(folder, "vending.txt", (line, player) =>
            {
                // The machine is fetched here, and every later check reads machine.Money. This
                // line must come before them in the script, or those checks throw.
                if (line == "frames 3") machine = UnityEngine.Object.FindObjectOfType<VendingMachine>();
                else if (line == "click Machine/Shelf/Item1") Assert.Equal(0, Loose<VendingItem>("Item1(Clone)"));
                else if (line == "frames 2" && ++changes == 3) Assert.Equal(3, machine.Money);
                else if (line == "tree Item0(Clone)")
                {
                    Assert.Equal(1, Loose<VendingItem>("Item0(Clone)"));
                    Assert.Equal(0, machine.Money);
                }
                else if (line == "frames 2" && changes == 5) Assert.Equal(5, machine.Money);
                else if (line == "tree CoinsDragable(Clone)")
                {
                    // Single fails unless exactly one coin lies at the root, which is the change
                    // given back.
                    var coin = UnityEngine.Object.FindObjectsOfType<ValuableCoins>().Single(c => c.transform.parent == null);
                    Assert.Equal(5, coin.GetOriginalValue());
                    Assert.Equal(0, machine.Money);
                }
            });
            Assert.NotNull(Start.Saved(folder, "Gym_VendingMoney_Sandbox_Default"));
        }

        [Fact]
        public void TheVending2CardAdjustsItsPricesAndSellsForEnoughMoneyAndVending3AdjustsBothShelves()
        {
            string folder = Start.Folder();
            int infos = 0, touches = 0;
            Start.Play(folder, "vending2.txt", (line, player) =>
            {
                if (line == "frames 3")
                {
                    // The config has already adjusted the prices by the third frame. The price
                    // coin shown on the shelf must match Item0's price.
                    Assert.Equal(7, Player.Session.Find("Machine/Output/Item0").GetComponent<VendingItem>().Price);
                    Assert.Equal(11, Player.Session.Find("Machine/Output/Item1").GetComponent<VendingItem>().Price);
                    Assert.Equal(7, Player.Session.Find("Machine/Output/Item0/Price/Root").GetComponentInChildren<ValuableCoins>().Value);
                }
                else if (line == "tree Machine/Info" && ++infos == 2)
                    Assert.Equal("5 $ in the machine", Player.Session.Find("Machine/Info/Text").GetComponent<TextMesh>().text);
                else if (line == "click Machine/Output/Item0" && ++touches == 1)
                    Assert.Equal(0, Loose<VendingItem>("Item0(Clone)"));
                else if (line == "tree Item0(Clone)")
                {
                    Assert.Equal(1, Loose<VendingItem>("Item0(Clone)"));
                    Assert.Equal("0 $ in the machine", Player.Session.Find("Machine/Info/Text").GetComponent<TextMesh>().text);
                }
            });

            Assert.NotNull(Start.Saved(folder, "Gym_VendingMoney2_Sandbox_Default"));

            // Vending 3 from its hub card: its config adds 2 to both shelves; home saves it.
            folder = Start.Folder();
            Start.Play(folder, "vending3.txt", (line, player) =>
            {
                if (line == "tree Machine/Output/Item0")
                {
                    Assert.Equal(5, Player.Session.Find("Machine/Output/Item0").GetComponent<VendingItem>().Price);
                    Assert.Equal(10, Player.Session.Find("Machine/Output2/Item3").GetComponent<VendingItem>().Price);
                }
            });
            Assert.NotNull(Start.Saved(folder, "Gym_VendingMoney3_Sandbox_Default"));
        }
    }
}
