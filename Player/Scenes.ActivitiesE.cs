using System.Collections.Generic;
using TalreLin.School.Activities.Square100_2_Sandbox;
using TalreLin.School.Activities.Square100_Sandbox;
using TalreLin.School.Activities.Story_Sandbox;
using TalreLin.School.Activities.VendingMoney_Sandbox;
using TalreLin.School.Activities.VendingMoney2_Sandbox;
using TalreLin.School.Core.Activities;
using TalreLin.School.Core.Tools.Centinette;
using TalreLin.School.Core.Tools.MoneyMachine;
using TalreLin.School.Core.Tools.NumBox;
using TalreLin.School.Core.Tools.Pipes;
using TalreLin.School.Core.Valuables.Scripts;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Player
{
    public static partial class Scenes
    {
        private static void RegisterActivitiesE()
        {
            SceneTable.Register("ScSquare100_Sandbox", Square100Sandbox);
            SceneTable.Register("ScSquare100_2_Sandbox", Square100_2Sandbox);
            SceneTable.Register("ScStory_Sandbox", StorySandbox);
            SceneTable.Register("ScVendingMoney_Sandbox", VendingMoneySandbox);
            SceneTable.Register("ScVendingMoney2_Sandbox", VendingMoney2Sandbox);
            SceneTable.Register("ScVendingMoney3_Sandbox", VendingMoney3Sandbox);
        }

        /// <summary>A sandbox of this group as its prefab holds it: the achievements' context and menu, the camera (ortho 10),
        /// the home button, and the controller T named after its activity with its stored config.</summary>
        private static T SandboxE<T>(string activity) where T : ActivityController
        {
            var context = new GameObject("SceneContext");
            Camera();
            UnityEngine.Camera.main.orthographicSize = 10;
            Transform canvas = Canvas();
            HomeButton(canvas);
            AchievementMenu(context, canvas);
            var sandbox = new GameObject(typeof(T).Name).AddComponent<T>();
            Set(sandbox, "activityName", activity);
            Set(sandbox, "activityType", ActivityType.Sandbox);
            return Set(sandbox, "m_DefaultConfig", StoredConfig(activity));
        }

        /// <summary>A noom of the hundred square: a valuable dragged by its collider.</summary>
        private static GameObject Noom(Transform parent)
        {
            var noom = new GameObject("Noom").AddComponent<Valuable>();
            noom.transform.SetParent(parent);
            noom.gameObject.AddComponent<BoxCollider>();
            noom.gameObject.AddComponent<Dragable>();
            Sprite("Sprite", noom.transform);
            return noom.gameObject;
        }

        /// <summary>The row of noom pipes Pipes/Pipe_Nums, Pipe_Nums1 (a one per touch) and Pipe_Nums10 (a ten), at the top
        /// left; the sandbox keeps those its config names.</summary>
        private static MultiPipeBase NoomPipes(GameObject noom)
        {
            var pipes = new GameObject("Pipes").AddComponent<MultiPipeBase>();
            pipes.transform.position = new Vector3(-12, 6, 0);
            foreach (var (name, value) in new[] { ("Pipe_Nums", 1), ("Pipe_Nums1", 1), ("Pipe_Nums10", 10) })
            {
                var pipe = new GameObject(name).AddComponent<PipeVlb>();
                pipe.transform.SetParent(pipes.transform, false);
                pipe.m_OutPutPrefab = noom;
                Set(pipe, "m_Value", value);
                Sprite("Sprite", pipe.transform);
                pipes.PipeList.Add(pipe);
            }
            return pipes;
        }

        /// <summary>A hundred box (Box: its collider of ten by ten cells above its anchor, its smart-mode switch and its counter
        /// Box/Counter/Text).</summary>
        private static NumBox100 HundredBox(Vector3 position)
        {
            var box = new GameObject("Box").AddComponent<NumBox100>();
            box.transform.position = position;
            var collider = box.GetComponent<BoxCollider>();
            collider.center = new Vector3(0, 5, 0);
            collider.size = new Vector3(10, 10, 0);
            Set(box, "m_SmartModeSwitch", Sprite("SmartSwitch", box.transform));
            var counter = new GameObject("Counter").AddComponent<CompteurBox>();
            counter.transform.SetParent(box.transform, false);
            Set(counter, "m_Text", Label("Text", counter.transform));
            return box;
        }

        /// <summary>Square100: the noom pipes over a hundred box (Box) the nooms are dragged into.</summary>
        private static void Square100Sandbox(Scene scene)
        {
            var sandbox = SandboxE<Square100Sbx>("Gym_Square100_Sandbox");
            var prefabs = Prefabs();
            Set(sandbox, "m_MPipe", NoomPipes(Noom(prefabs.transform)));
            Set(HundredBox(new Vector3(3, -8, 1)), "m_SmartMode", true);
        }

        /// <summary>Square100-2: the noom pipes, the first hundred box (Box, kept at the bottom of the view by its anchor, behind
        /// the nooms) that the sandbox copies for each more box, and the shared counter Counter/Text.</summary>
        private static void Square100_2Sandbox(Scene scene)
        {
            var sandbox = SandboxE<Square100Sbx2>("Gym_Square100-2_Sandbox");
            var prefabs = Prefabs();
            Set(sandbox, "m_MPipe", NoomPipes(Noom(prefabs.transform)));
            NumBox100 box = HundredBox(Vector3.zero);
            box.gameObject.AddComponent<GUIAnchor>().m_ViewportPosition = new Vector3(0.25f, 0.04f, 11f);
            Set(sandbox, "m_Centinette", box);
            var counter = new GameObject("Counter").AddComponent<CompteurMultiBox>();
            counter.transform.position = new Vector3(0, 8, 0);
            Set(Set(counter, "m_Text", Label("Text", counter.transform)), "m_LNumbox", new List<NumBox100> { box });
            Set(sandbox, "m_CompteurMultiBox", counter);
        }

        /// <summary>Story: the row of pipes (Pipes: one "Std" pipe of the bank per valuable its config names, Pipes/Std(Clone)).</summary>
        private static void StorySandbox(Scene scene)
        {
            var sandbox = SandboxE<ScStorySbx>("Gym_Story_Sandbox");
            var pipes = new GameObject("Pipes").AddComponent<MultiPipeBase>();
            pipes.transform.position = new Vector3(-12, 6, 0);
            Set(sandbox, "m_MultiPipe", pipes);
        }

        /// <summary>A vending sandbox's machine and dispensers: the coin dispensers (Coins: one shown, Canvas/ButtonNextCoin
        /// shows the next) and the bank-note ones (Notes, Canvas/ButtonNextNote), made from the dispenser Prefabs/Dispenser; the
        /// machine (Machine: its slot Machine/Slot takes the money let go over it, its tray Machine/Tray, Canvas/ButtonChange
        /// gives the money back), and on its shelves the items ITEM (name, price) whose price coin shows under ITEM/Price/Root.</summary>
        private static void Vending(Scene scene, ActivityController sandbox, VendingMachine machine, params (string shelf, string item, int price)[] items)
        {
            var prefabs = Prefabs();
            var dispenser = new GameObject("Dispenser").AddComponent<PipeVlb>();
            dispenser.transform.SetParent(prefabs.transform);
            Sprite("Sprite", dispenser.transform);
            dispenser.gameObject.SetActive(false);
            Set(sandbox, "m_PipeCoins", dispenser);
            var coins = new GameObject("Coins").AddComponent<MultiPipeBase>();
            coins.transform.position = new Vector3(-14, 7, 0);
            var notes = new GameObject("Notes").AddComponent<MultiPipeBase>();
            notes.transform.position = new Vector3(-14, 1, 0);
            Set(Set(sandbox, "m_PipePiece", coins), "m_PipeBillet", notes);
            Transform canvas = System.Array.Find(scene.GetRootGameObjects(), root => root.name == "Canvas").transform;
            Button("ButtonNextCoin", canvas).onClick.AddListener(coins.NextPipe);
            Button("ButtonNextNote", canvas).onClick.AddListener(notes.NextPipe);

            machine.transform.position = new Vector3(8, 0, 0);
            Set(sandbox, "m_VM", machine);
            var slot = new GameObject("Slot").AddComponent<BoxCollider>();
            slot.transform.SetParent(machine.transform, false);
            slot.transform.localPosition = new Vector3(-4, 5, 0);
            slot.size = new Vector3(3, 3, 0);
            var tray = new GameObject("Tray").transform;
            tray.SetParent(machine.transform, false);
            tray.localPosition = new Vector3(0, -7, 0);
            Set(Set(machine, "m_Slot", slot), "m_Tray", tray);
            Button("ButtonChange", canvas).onClick.AddListener(machine.GiveBack);
            int placed = 0;
            var shelves = new Dictionary<Transform, List<VendingItem>>();
            foreach (var (shelfName, itemName, price) in items)
            {
                Transform shelf = machine.transform.Find(shelfName) ?? new GameObject(shelfName).transform;
                shelf.SetParent(machine.transform, false);
                var item = new GameObject(itemName).AddComponent<VendingItem>();
                item.transform.SetParent(shelf, false);
                item.transform.localPosition = new Vector3(3 * (placed++ % 2) - 1.5f, 3 - 4 * shelf.GetSiblingIndex(), 0);
                item.Price = price;
                Sprite("Sprite", item.transform);
                var view = new GameObject("Price").AddComponent<VendingItemCoins>();
                view.transform.SetParent(item.transform, false);
                view.transform.localPosition = new Vector3(0, -1, 0);
                var root = new GameObject("Root");
                root.transform.SetParent(view.transform, false);
                Set(view, "m_Root", root);
                item.m_EvtPriceChanged.AddListener(view.Refresh);
                if (!shelves.ContainsKey(shelf))
                    shelves[shelf] = new List<VendingItem>();
                shelves[shelf].Add(item);
            }
            foreach (var shelf in shelves)
                if (shelf.Key.GetComponent<VendingOutput2>() is VendingOutput2 output)
                    Set(output, "m_Items", shelf.Value);
        }

        /// <summary>The money-in-machine text (Machine/Info, a text mesh) the machine tells of its money.</summary>
        private static void Info(MoneyMachineBase machine)
        {
            var info = new GameObject("Info").AddComponent<InfoVending>();
            info.transform.SetParent(machine.transform, false);
            info.transform.localPosition = new Vector3(0, 8, 0);
            var text = new GameObject("Text").AddComponent<TextMesh>();
            text.transform.SetParent(info.transform, false);
            Set(info, "m_Text", text);
            machine.m_EvtMoneyChanged.AddListener(info.Refresh);
        }

        /// <summary>Vending 1: the machine with its items Machine/Shelf/Item0 (3) and Item1 (12).</summary>
        private static void VendingMoneySandbox(Scene scene)
        {
            var sandbox = SandboxE<ScVendingMachine>("Gym_VendingMoney_Sandbox");
            Vending(scene, sandbox, new GameObject("Machine").AddComponent<VendingMachine>(), ("Shelf", "Item0", 3), ("Shelf", "Item1", 12));
        }

        /// <summary>Vending 2: the machine and its money text, its items on the shelf whose prices the config adjusts
        /// (Machine/Output/Item0, base price 3, and Item1, 5).</summary>
        private static void VendingMoney2Sandbox(Scene scene)
        {
            var sandbox = SandboxE<ScVendingMachine2>("Gym_VendingMoney2_Sandbox");
            var machine = new GameObject("Machine").AddComponent<VendingMachine>();
            var output = new GameObject("Output").AddComponent<VendingOutput2>();
            output.transform.SetParent(machine.transform, false);
            sandbox.m_VendingOutput = output;
            Vending(scene, sandbox, machine, ("Output", "Item0", 3), ("Output", "Item1", 5));
            Info(machine);
        }

        /// <summary>Vending 3: the two-shelf machine and its money text, each shelf's prices adjusted by
        /// the config (Machine/Output/Item0 3, Item1 5; Machine/Output2/Item2 4, Item3 8).</summary>
        private static void VendingMoney3Sandbox(Scene scene)
        {
            var sandbox = SandboxE<ScVendingMachine3>("Gym_VendingMoney3_Sandbox");
            var machine = new GameObject("Machine").AddComponent<VendingMachine2>();
            foreach (string name in new[] { "Output", "Output2" })
                new GameObject(name).AddComponent<VendingOutput2>().transform.SetParent(machine.transform, false);
            sandbox.m_VendingOutput = machine.transform.Find("Output").GetComponent<VendingOutput2>();
            sandbox.m_VendingOutput2 = machine.transform.Find("Output2").GetComponent<VendingOutput2>();
            Vending(scene, sandbox, machine, ("Output", "Item0", 3), ("Output", "Item1", 5), ("Output2", "Item2", 4), ("Output2", "Item3", 8));
            Info(machine);
        }
    }
}
