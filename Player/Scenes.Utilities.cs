using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zenject;

namespace Player
{
    /// <summary>The utilities' scenes: the dice table, the word problem, the MultWario HUD and the small tools that only a prefab
    /// or an activity holds, each with the data it reads.</summary>
    public static partial class Scenes
    {
        private static void RegisterUtilities()
        {
            SceneTable.Register("ScDice", Dice);
        }

        /// <summary>The dice table seen from above: the table (Table) inside its walls, the dice's main and controller (Dice),
        /// the add-dice menu (Canvas/ButtonMenu opens Canvas/Menu, whose Content gets a spawner per bundle: a six-sided die and
        /// a big one) and the remove toggle (Canvas/ToggleRemove). Added dice are copies of the prefabs at the root (D6(Clone)).</summary>
        private static void Dice(Scene scene)
        {
            SceneContext();
            var camera = new GameObject("Main Camera").AddComponent<Camera>();
            camera.orthographic = true;
            camera.orthographicSize = 5;
            camera.transform.position = new Vector3(0, 10, 0);
            camera.transform.rotation = Quaternion.Euler(90, 0, 0);
            var table = new GameObject("Table").AddComponent<BoxCollider>();
            table.transform.position = new Vector3(0, -0.5f, 0);
            table.transform.localScale = new Vector3(8, 1, 8);
            var scaler = new GameObject("Walls").AddComponent<VALROVIA.Dice.WallScaler>();
            scaler.spaceSize = new Vector3(4, 1, 4);
            foreach (string name in new[] { "leftWall", "rightWall", "backWall", "frontWall" })
            {
                var wall = new GameObject(name).transform;
                wall.SetParent(scaler.transform);
                Set(scaler, name, wall);
            }

            var prefabs = Prefabs();
            VALROVIA.Dice.Dice Die(string name, float size)
            {
                var die = new GameObject(name).AddComponent<Rigidbody>().gameObject.AddComponent<BoxCollider>().gameObject.AddComponent<VALROVIA.Dice.Dice>();
                die.transform.SetParent(prefabs.transform);
                die.transform.localScale = Vector3.one * size;
                var mark = new GameObject("EditMark");
                mark.transform.SetParent(die.transform);
                return Set(die, "editMark", mark);
            }
            var spawner = Button("DiceSpawner", prefabs.transform).gameObject.AddComponent<VALROVIA.Dice.DiceSpawner>();
            Set(Set(spawner, "nameText", Label("Name", spawner.transform)), "diceImage", Image("Image", spawner.transform));
            VALROVIA.Dice.DiceSpawnerBundle Bundle(string name, VALROVIA.Dice.Dice die)
            {
                var bundle = ScriptableObject.CreateInstance<VALROVIA.Dice.DiceSpawnerBundle>();
                bundle.diceName = name;
                bundle.dicePrefab = die;
                return bundle;
            }

            Transform canvas = Canvas();
            var ui = new GameObject("DiceUI").AddComponent<VALROVIA.Dice.DiceUI>();
            ui.transform.SetParent(canvas);
            var menu = new GameObject("Menu", typeof(RectTransform));
            menu.transform.SetParent(canvas);
            var content = new GameObject("Content", typeof(RectTransform));
            content.transform.SetParent(menu.transform);
            var spawners = Set(content.AddComponent<VALROVIA.Dice.SpawnerMenu>(), "spawnerPrefab", spawner);
            Set(Set(spawners, "content", content.transform), "spawnerBundles", new[] { Bundle("Six", Die("D6", 1)), Bundle("Big six", Die("BigD6", 1.5f)) });
            Set(Set(ui, "addDiceMenuRect", menu.transform), "removeDiceToggle", Toggle("ToggleRemove", canvas, false));
            Button("ButtonMenu", canvas).onClick.AddListener(ui.OnClickShowDiceMenu);

            var main = new GameObject("Dice").AddComponent<VALROVIA.Dice.DiceMain>();
            Set(Set(main, "diceUI", ui), "scaler", scaler);
            Set(main.gameObject.AddComponent<VALROVIA.Dice.DiceController>(), "diceUI", ui);
            main.gameObject.AddComponent<ZenjectBinding>().Components = new Component[] { main };
        }
    }
}
