/*
 * Drives a scripted run of the game. The constructor resets the engine loop, optionally sets its
 * data folder and registers the scenes, and Start then loads the first scene. Run turns each
 * command line into engine frames and simulated pointer, key, scroll and text input. Commands that
 * target an object name it by a slash path, which Find resolves across all loaded scenes, inactive
 * objects included. Tree prints that hierarchy for inspection. Run returns false only for quit,
 * while Quit is a separate call that shuts the engine loop down.
 */
using System;
using System.Globalization;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// One run of the game on the stand-in engine: the scene table registered, the first scene loaded, and the commands
    /// (wait, frames, click, down, up, drag, key, scroll, type, pause, resume, tree, quit) turned into frames and device input.
    /// </summary>
    public class Session
    {
        /// <summary>
        /// Static, so the sceneLoaded printer is attached once per process; creating a second
        /// Session does not print each load twice.
        /// </summary>
        private static bool printsLoads;

        public Session(string dataFolder = null)
        {
            EngineLoop.Reset();
            if (dataFolder != null)
            {
                // Set after Reset, so the chosen folder is in place before the scene table is
                // registered.
                EngineLoop.DataPath = dataFolder;
            }
            Scenes.Register();
            if (!printsLoads)
            {
                printsLoads = true;
                SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("scene loaded: " + scene.name);
            }
        }

        public void Start(string scene)
        {
            SceneManager.LoadScene(scene);
            // One frame is run so the load is processed before the first command arrives.
            EngineLoop.Frame();
        }

        /// <summary>Runs one command line; false once the player quits.</summary>
        public bool Run(string line)
        {
            // A null separator splits on any whitespace. Blank lines and lines starting with # do
            // nothing and keep the run going.
            string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                return true;
            }
            // Everything after the command word, with inner spaces kept: "click Canvas/Main
            // Menu/Ok" gives "Canvas/Main Menu/Ok". It is null for a bare command, which makes
            // tree print every scene.
            string path = words.Length > 1 ? line.Trim().Substring(words[0].Length).Trim() : null;   // names may hold spaces
            switch (words[0])
            {
                // Seconds become frames, rounded up: with a step of 0.1, "wait 0.5" runs 5 frames
                // and "wait 0.55" runs 6.
                case "wait": EngineLoop.Frames(Mathf.CeilToInt(float.Parse(words[1], CultureInfo.InvariantCulture) / EngineLoop.FrameStep)); break;
                case "frames": EngineLoop.Frames(int.Parse(words[1])); break;
                case "click": PointerDevice.Click(Find(path)); break;
                case "down": PointerDevice.Down(Find(path)); break;
                case "up": PointerDevice.Up(Find(path)); break;
                // Only the exact form "drag A to B" lands here; any other drag is an offset of x
                // y. Both forms read single words, so their paths cannot hold spaces.
                case "drag" when words.Length == 4 && words[2] == "to": PointerDevice.DragTo(Find(words[1]), Find(words[3])); break;
                case "drag":
                    PointerDevice.Drag(Find(words[1]), new Vector2(float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[3], CultureInfo.InvariantCulture)));
                    break;
                case "key":
                    // The key name is case-insensitive. It is held for one frame and released for
                    // the next, so code sees both the press and the release.
                    KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1], true);
                    Input.SetKey(key, true);
                    EngineLoop.Frame();
                    Input.SetKey(key, false);
                    EngineLoop.Frame();
                    break;
                case "scroll":
                    Input.SetAxis("Mouse ScrollWheel", float.Parse(words[1], CultureInfo.InvariantCulture));
                    EngineLoop.Frame();
                    break;
                case "type":
                    // Substring(4) drops the word "type"; the rest is queued as text with its
                    // inner spaces kept.
                    Input.AddText(line.Trim().Substring(4).TrimStart());
                    EngineLoop.Frame();
                    break;
                // The app goes to the background (no frames run there) and comes back, as the engine tells every behaviour.
                case "pause": EngineLoop.SendApplicationMessage("OnApplicationPause", true); break;
                case "resume":
                    // Unlike pause, resume also runs a frame, so behaviours react to coming back
                    // before the next command.
                    EngineLoop.SendApplicationMessage("OnApplicationPause", false);
                    EngineLoop.Frame();
                    break;
                case "tree": Console.Write(Tree(path)); break;
                // Only signals the end; the engine keeps running until Quit is called.
                case "quit": return false;
                default: Console.WriteLine("unknown command: " + line); break;
            }
            return true;
        }

        public void Quit()
        {
            EngineLoop.Quit();
        }

        /// <summary>A GameObject by its scene path of names (Canvas/Menu/ButtonOk), inactive ones too; PATH#N is the Nth object
        /// (from 1, in hierarchy order) matching the whole path, where copies of a prefab share a name (Apple(Clone)#2).</summary>
        public static GameObject Find(string path)
        {
            // "Apple(Clone)#2" gives path "Apple(Clone)" and nth 2. TryParse sets nth to 0 when it
            // fails, so the else restores 1 and the whole text stays the path. A # at position 0
            // is also kept as part of the path.
            int nth = 1, hash = path.LastIndexOf('#');
            if (hash > 0 && int.TryParse(path.Substring(hash + 1), out nth)) path = path.Substring(0, hash);
            else nth = 1;
            string[] names = path.Split('/');
            // nth is shared across all roots and scenes, so the count goes on in load order and
            // then hierarchy order.
            for (int i = 0; i < SceneManager.sceneCount; i++)
            {
                foreach (GameObject root in SceneManager.GetSceneAt(i).GetRootGameObjects())
                {
                    Transform found = Match(root.transform, names, 0, ref nth);
                    if (found != null)
                    {
                        return found.gameObject;
                    }
                }
            }
            // Reached when no path matched or the count ran out. In Unity, GameObject.Find sees
            // active objects only, but it also accepts forms Match never matches, such as a
            // leading slash for a root.
            GameObject active = GameObject.Find(path);
            if (active == null)
            {
                throw new ArgumentException("no GameObject at " + path);
            }
            return active;
        }

        /// <summary>The nth transform at or under t whose names from t down are names[depth..], counting down nth.</summary>
        private static Transform Match(Transform t, string[] names, int depth, ref int nth)
        {
            // Every level must match by exact name, so names[0] has to be a root's name.
            if (t.name != names[depth])
            {
                return null;
            }
            if (depth == names.Length - 1)
            {
                // nth counts down only at full-path matches, searched depth first. With nth 2, the
                // first match leaves 1 and gives null, and the second reaches 0 and is returned.
                return --nth == 0 ? t : null;
            }
            foreach (Transform child in t)
            {
                Transform found = Match(child, names, depth + 1, ref nth);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>The hierarchy under path (every loaded scene when null), with active flags, texts and values.</summary>
        public static string Tree(string path)
        {
            var text = new StringBuilder();
            if (path != null)
            {
                // With a path, only that subtree is printed, from depth 0 and without a scene
                // header; Find throws if the path is not found.
                Write(text, Find(path).transform, 0);
                return text.ToString();
            }
            for (int i = 0; i < SceneManager.sceneCount; i++)
            {
                Scene scene = SceneManager.GetSceneAt(i);
                text.AppendLine("[" + scene.name + "]");
                foreach (GameObject root in scene.GetRootGameObjects())
                {
                    Write(text, root.transform, 1);
                }
            }
            return text.ToString();
        }

        private static void Write(StringBuilder text, Transform transform, int depth)
        {
            GameObject go = transform.gameObject;
            // Two spaces of indent per level.
            text.Append(' ', depth * 2).Append(go.name);
            if (!go.activeSelf)
            {
                text.Append(" (inactive)");
            }
            Text label = go.GetComponent<Text>();
            TMP_Text tmp = go.GetComponent<TMP_Text>();
            TextMesh mesh = go.GetComponent<TextMesh>();
            // Priority is uGUI Text, then TextMeshPro, then TextMesh. A disabled Text shows
            // nothing, and the others on the same object are not checked.
            string shown = label != null ? (label.enabled ? label.text : null) : tmp != null ? tmp.text : mesh != null ? mesh.text : null;
            if (shown != null)
            {
                text.Append(" \"").Append(shown).Append('"');
            }
            Toggle toggle = go.GetComponent<Toggle>();
            if (toggle != null)
            {
                text.Append(" isOn=").Append(toggle.isOn);
            }
            Slider slider = go.GetComponent<Slider>();
            if (slider != null)
            {
                // Invariant culture keeps the decimal point the same on every machine.
                text.Append(" value=").Append(slider.value.ToString(CultureInfo.InvariantCulture));
            }
            InputField field = go.GetComponent<InputField>();
            if (field != null)
            {
                text.Append(" text=\"").Append(field.text).Append('"');
            }
            text.AppendLine();
            foreach (Transform child in transform)
            {
                Write(text, child, depth + 1);
            }
        }
    }
}
