using System;
using System.Reflection;
using TalreLin.MemoryInfoTool;
using TalreLin.School.Activities.NoomTetris_MiniGame.Script;
using TalreLin.School.App.Installers;
using TalreLin.School.LoginAccess;
using TalreLin.Treatments;
using TalreLin.Zenject.SceneContextHierarchy;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zenject;

namespace Player
{
    /// <summary>
    /// The scene table: what each scene the game loads holds (its root GameObjects with their components, its SceneContext
    /// installers and contract names), since the engine's scene files are not in the repo. It binds nothing itself.
    /// </summary>
    public static class Scenes
    {
        public const string Boot = "Boot";

        /// <summary>The treatments service the ProjectContext's TreatmentsInstaller points at (its serialized root URL).</summary>
        public static string TreatmentsRootUrl = "http://127.0.0.1:3002/treatments";

        public static void Register()
        {
            ProjectContext.PrefabBuilder = go =>
            {
                go.AddComponent<SceneContextLoaderInstaller>();
                go.AddComponent<AppServicesInstaller>();
                go.AddComponent<MemoryMonitorMonoInstaller>();
                SetField(go.AddComponent<TreatmentsInstaller>(), "treatmentsRootUrl", TreatmentsRootUrl);
            };
            SceneTable.Register(Boot, scene => new GameObject("LoginAccessSceneLoader").AddComponent<LoginAccessSceneLoader>());
            SceneTable.Register("ScLoginAccess", scene =>
            {
                SceneContext();
                Camera();
                Canvas();
            });
            SceneTable.Register("ScNoomTetris", NoomTetris);
        }

        private static void NoomTetris(Scene scene)
        {
            SceneContext();
            Camera();
            Transform canvas = Canvas();

            var game = new GameObject("NoomTetris").AddComponent<ScNoomTetris>();
            game.m_GridModel = Sprite("GridModel", game.transform);
            game.m_ModelBlock = new GameObject("ModelBlock");
            game.m_ModelBlock.transform.SetParent(game.transform);
            Sprite("Sprite", game.m_ModelBlock.transform);
            game.m_ModelExpand = new GameObject("ModelExpand");
            game.m_ModelExpand.transform.SetParent(game.transform);
            Sprite("Sprite", game.m_ModelExpand.transform);
            new GameObject("Number").AddComponent<TextMesh>().transform.SetParent(game.m_ModelExpand.transform);
            Sprite("ArrowLeft", game.m_ModelExpand.transform);
            Sprite("ArrowRight", game.m_ModelExpand.transform);

            game.m_TextCounter = Label("Counter", canvas);
            game.m_TextCounterRecord1 = Label("Record", canvas);
            game.m_TextCounterWin = Label("Counter", Panel("Win", canvas));
            game.m_TextCounterRecord = Label("Record", Panel("BestScore", canvas));
            game.m_ButtonStart = Button("ButtonStart", canvas);
            game.m_ButtonStart.onClick.AddListener(game.Play);

            var buttons = new GameObject("Controls").AddComponent<NTButtons>();
            buttons.transform.SetParent(canvas);
            game.m_ButtonRotate = Button("ButtonRotate", buttons.transform);
            game.m_ButtonRotate.onClick.AddListener(buttons.OnPointerRotation_GoDown);
            Pad("ButtonLeft", buttons.transform, () => buttons.OnPointerDown_Direction(-1), buttons.OnPointerUp_StopAll);
            Pad("ButtonRight", buttons.transform, () => buttons.OnPointerDown_Direction(1), buttons.OnPointerUp_StopAll);
            Pad("ButtonDown", buttons.transform, buttons.OnPointerDown_GoDown, buttons.OnPointerUp_GoDown);
        }

        /// <summary>Sets a serialized field of a component as its prefab or scene file would.</summary>
        private static void SetField(Component component, string field, object value)
        {
            component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
        }

        private static void SceneContext()
        {
            new GameObject("SceneContext").AddComponent<SceneContext>();
        }

        private static void Camera()
        {
            var camera = new GameObject("Main Camera").AddComponent<Camera>();
            camera.orthographic = true;
            camera.orthographicSize = 5;
            camera.transform.position = new Vector3(0, 0, -10);
        }

        private static Transform Canvas()
        {
            var canvas = new GameObject("Canvas").AddComponent<Canvas>();
            canvas.renderMode = RenderMode.ScreenSpaceOverlay;
            canvas.gameObject.AddComponent<GraphicRaycaster>();
            new GameObject("EventSystem").AddComponent<EventSystem>();
            return canvas.transform;
        }

        private static GameObject Sprite(string name, Transform parent)
        {
            var sprite = new GameObject(name).AddComponent<SpriteRenderer>();
            sprite.transform.SetParent(parent);
            return sprite.gameObject;
        }

        private static Transform Panel(string name, Transform parent)
        {
            var panel = new GameObject(name).AddComponent<Image>();
            panel.transform.SetParent(parent);
            panel.gameObject.SetActive(false);
            return panel.transform;
        }

        private static Text Label(string name, Transform parent)
        {
            var label = new GameObject(name).AddComponent<Text>();
            label.transform.SetParent(parent);
            return label;
        }

        private static Button Button(string name, Transform parent)
        {
            var button = new GameObject(name).AddComponent<Image>().gameObject.AddComponent<Button>();
            button.transform.SetParent(parent);
            return button;
        }

        /// <summary>A held control: an EventTrigger calling down on pointer down and up on pointer up.</summary>
        private static void Pad(string name, Transform parent, Action down, Action up)
        {
            var trigger = new GameObject(name).AddComponent<Image>().gameObject.AddComponent<EventTrigger>();
            trigger.transform.SetParent(parent);
            trigger.triggers.Add(Entry(EventTriggerType.PointerDown, down));
            trigger.triggers.Add(Entry(EventTriggerType.PointerUp, up));
        }

        private static EventTrigger.Entry Entry(EventTriggerType type, Action action)
        {
            var entry = new EventTrigger.Entry { eventID = type, callback = new EventTrigger.TriggerEvent() };
            entry.callback.AddListener(data => action());
            return entry;
        }
    }
}
