/*
 * Builds the FractionShape quiz keypad, the FractionShape sandbox and the GeometryBoard sandbox in
 * code, and registers each under its scene name. Two small helpers create named children: FsChild
 * makes a plain GameObject, and FsUIChild gives its object a RectTransform first so it behaves as
 * UI under the canvas. FsShape and FsSpawner attach the shared pointer, trash and spawn parts, and
 * Set fills the serialized fields, with nested calls chaining on the returned target. Templates
 * sit under Prefabs or under inactive UI containers, while the sandbox controllers receive
 * references to them at the end of each builder.
 */
using System.Collections.Generic;
using TalreLin.School.Activities.FractionShape_Quiz;
using TalreLin.School.Activities.FractionShape_Sandbox;
using TalreLin.School.Activities.FractionShape_Sandbox.InputToolBar;
using TalreLin.School.Activities.FractionShape_Sandbox.InputTools;
using TalreLin.School.Activities.FractionShape_Sandbox.SpawnerToolBar;
using TalreLin.School.Activities.FractionShape_Sandbox.Trashable;
using TalreLin.School.Activities.GeometryBoard_Sandbox;
using TalreLin.School.Activities.GeometryBoard_Sandbox.Achievement;
using TalreLin.School.Core.Activities;
using TalreLin.School.Core.Tools.Poubelle;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VALROVIA.FractionTool;
using VALROVIA.FractionTool.Circle;
using VALROVIA.GeometryBoard;
using VALROVIA.InputEventSystem;
using Zenject;

namespace Player
{
    /// <summary>The scenes of the activities FractionShape (quiz keyboard and sandbox) and GeometryBoard.</summary>
    public static partial class Scenes
    {
        private static void RegisterActivitiesC()
        {
            // Each scene name is tied to the method that builds that scene.
            SceneTable.Register("ScFractionShape_Quiz", FractionShapeQuiz);
            SceneTable.Register("ScFractionShape_Sandbox", FractionShapeSandbox);
            SceneTable.Register("ScGeometryBoard_Sandbox", GeometryBoardSandbox);
        }

        /// <summary>
        /// This creates a plain named child under the parent and returns the new component. A null
        /// parent leaves the object at the scene root.
        /// </summary>
        private static T FsChild<T>(string name, Transform parent) where T : Component
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent);
            return go.AddComponent<T>();
        }

        /// <summary>
        /// This is the same as FsChild, but the object gets a RectTransform from the start so it
        /// lays out as UI under a canvas.
        /// </summary>
        private static T FsUIChild<T>(string name, Transform parent) where T : Component
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent);
            return go.AddComponent<T>();
        }

        /// <summary>The FractionShape quiz's keypad fraction (no quiz controller is in the code): Canvas/FractionKeyboard with its
        /// numerator and denominator and their step buttons (NumeratorUp/Down, DenominatorUp/Down).</summary>
        private static void FractionShapeQuiz(Scene scene)
        {
            // The scene context is not kept, because nothing else in this scene is attached to it.
            new GameObject("SceneContext").AddComponent<SceneContext>().ParentContractNames = new List<string> { "Profile" };
            Camera();
            Transform canvas = Canvas();
            HomeButton(canvas);
            var keyboard = FsUIChild<FractionKeyboard>("FractionKeyboard", canvas);
            // Both digits start showing "0". They are then found again by name as Text components,
            // so the names passed to Label and to Find must match.
            Label("Numerator", keyboard.transform).text = "0";
            Label("Denominator", keyboard.transform).text = "0";
            Set(keyboard, "numeratorText", keyboard.transform.Find("Numerator").GetComponent<Text>());
            Set(keyboard, "denominatorText", keyboard.transform.Find("Denominator").GetComponent<Text>());
            // Each button steps its part of the fraction by 1 up or down, through the keyboard's
            // increment methods.
            Button("NumeratorUp", keyboard.transform).onClick.AddListener(() => keyboard.IncrementNumerator(1));
            Button("NumeratorDown", keyboard.transform).onClick.AddListener(() => keyboard.IncrementNumerator(-1));
            Button("DenominatorUp", keyboard.transform).onClick.AddListener(() => keyboard.IncrementDenominator(1));
            Button("DenominatorDown", keyboard.transform).onClick.AddListener(() => keyboard.IncrementDenominator(-1));
        }

        /// <summary>The FractionShape sandbox: its controller with the default config, the input event system (bound by its
        /// installer), the tools (Tools/Move, Scissor, Sizer, Switch, Trash, Link) chosen from Canvas/ToolBar, the circle spawners
        /// the config adds under Canvas/Spawners (dragged out onto the board, Shapes/Circle(Clone)), the fraction controller
        /// spawner, the merge and link listeners of the move tool, the drop area TrashArea and the bin Canvas/Trash.</summary>
        private static void FractionShapeSandbox(Scene scene)
        {
            var context = new GameObject("SceneContext");
            // The input event system object is handed to the installer, which binds it in the
            // scene context.
            var inputSystem = new GameObject("InputEventSystem").AddComponent<InputEventSystemMono>();
            Set(context.AddComponent<InputEventSystemInstaller>(), "inputEventHandlerManager", inputSystem);
            Camera();
            Transform canvas = Canvas();
            HomeButton(canvas);
            AchievementMenu(context, canvas);

            var board = new GameObject("Board").transform;
            // There are three named spots under Board: SpotA at (-3, 1), SpotB at (3, 1) and SpotC
            // at (0, -3).
            foreach (var (name, x, y) in new[] { ("SpotA", -3f, 1f), ("SpotB", 3f, 1f), ("SpotC", 0f, -3f) })
            {
                var spot = new GameObject(name).transform;
                spot.SetParent(board);
                spot.position = new Vector3(x, y, 0);
            }
            var shapes = new GameObject("Shapes").transform;

            var prefabs = Prefabs();
            var circle = FsChild<CircleFractionable>("Circle", prefabs.transform);
            var configurator = circle.gameObject.AddComponent<CircleFractionConfigurator>();
            // The configurator gets the circle and a SpriteRenderer that is added to the circle's
            // own object.
            Set(Set(configurator, "circle", circle), "circleRenderer", circle.gameObject.AddComponent<SpriteRenderer>());
            circle.gameObject.AddComponent<BoxCollider2D>();
            FsShape(circle.gameObject);
            var editTools = new GameObject("EditTools");
            editTools.transform.SetParent(circle.transform);
            // The EditTools object is a child of the circle and is passed as the shape's editing
            // tools.
            Set(circle.gameObject.AddComponent<EditableShape>(), "editingTools", editTools);

            // The part template holds a Slice child whose SpriteRenderer draws it.
            var part = FsChild<CirclePartFraction>("Part", prefabs.transform);
            var slice = FsChild<CirclePart>("Slice", part.transform);
            Set(slice, "sliceRenderer", slice.gameObject.AddComponent<SpriteRenderer>());
            Set(part, "circlePart", slice);
            // The merger knows its own part and the circle template, and the circle template is
            // what merged parts are built from.
            Set(Set(part.gameObject.AddComponent<CirclePartFractionMerger>(), "circlePartFraction", part), "circlePrefab", circle);
            part.gameObject.AddComponent<BoxCollider2D>();
            FsShape(part.gameObject);

            var tools = new GameObject("Tools").transform;
            var move = FsChild<InputEventControllerMove>("Move", tools);
            // The scissor tool is given the part template. The result of Set is kept as the
            // scissor, so it can be listed as a tool below.
            var scissor = Set(FsChild<InputEventControllerScissor>("Scissor", tools), "circlePartPrefab", part);
            var sizer = FsChild<InputEventControllerCircleSizer>("Sizer", tools);
            var edit = FsChild<InputEventControllerSwitch>("Switch", tools);
            var trashTool = FsChild<InputEventControllerTrash>("Trash", tools);
            var link = FsChild<InputEventControllerFractionableLinker>("Link", tools);
            // The linker draws its link with the SpriteRenderer of a Line sprite under it.
            Set(link, "link", Sprite("Line", link.transform).GetComponent<SpriteRenderer>());
            // The merger input and the controller linker both take the move tool as their input
            // handler, so they react to the move tool's events.
            Set(FsChild<CirclePartMergerInputController>("MergerInput", tools), "inputEventHandler", move);
            Set(FsChild<FractionableControllerLinker>("ControllerLinker", tools), "inputEventHandler", move);

            var toolBar = FsUIChild<InputToolBar>("ToolBar", canvas);
            // The element type is written out so that six different controller types fit in one
            // tuple array as InputEventControllerMono.
            foreach (var (name, tool) in new (string, InputEventControllerMono)[] { ("Move", move), ("Scissor", scissor), ("Sizer", sizer), ("Switch", edit), ("Trash", trashTool), ("Link", link) })
            {
                var button = FsUIChild<Image>(name, toolBar.transform).gameObject.AddComponent<InputHandlerButton>();
                // Each button gets its tool and uses the Image on its own object as its
                // background.
                Set(Set(button, "inputEventHandler", tool), "background", button.GetComponent<Image>());
            }

            // The drop area has no parent, so it sits at the scene root.
            var trashArea = FsChild<BoxCollider2D>("TrashArea", null);
            trashArea.transform.position = new Vector3(7, -4, 0);
            // A 2 by 2 box centred at (7, -4) covers x from 6 to 8 and y from -5 to -3.
            trashArea.size = new Vector2(2, 2);
            Set(trashArea.gameObject.AddComponent<TrashableDropArea>(), "dropAreaCollider", trashArea);
            var trash = FsUIChild<Image>("Trash", canvas).gameObject.AddComponent<Trash>();

            var uiPrefabs = FsUIChild<RectTransform>("SpawnerPrefabs", canvas);
            // Turning off the container keeps the templates below it inactive in the hierarchy
            // while they serve as templates.
            uiPrefabs.gameObject.SetActive(false);
            var spawner = FsSpawner<SpawnerCircleButton>("SpawnerCircle", uiPrefabs, circle.gameObject, shapes);
            Set(spawner, "icon", Image("Icon", spawner.transform));
            // FsSpawner creates the Drag child, so Find succeeds here.
            Set(spawner, "dragIcon", spawner.transform.Find("Drag").GetComponent<Image>());

            var controller = FsUIChild<Image>("FractionController", uiPrefabs).gameObject.AddComponent<FractionController>();
            Set(controller, "numeratorText", Label("Numerator", controller.transform));
            Set(controller, "denominatorText", Label("Denominator", controller.transform));
            FsShape(controller.gameObject);
            var spawners = FsUIChild<RectTransform>("Spawners", canvas);
            var controllers = FsUIChild<RectTransform>("Controllers", canvas);
            // This spawner is live under Spawners, not a template. It drops fraction controllers
            // into the Controllers container.
            var controllerSpawner = FsSpawner<SpawnerButton>("ControllerSpawner", spawners, controller.gameObject, controllers);

            var sandbox = new GameObject("FractionShape_Sandbox").AddComponent<FractionShape_Sandbox>();
            Set(sandbox, "activityName", "Gym_FractionShape_Sandbox");
            Set(sandbox, "activityType", ActivityType.Sandbox);
            Set(sandbox, "m_DefaultConfig", StoredConfig("Gym_FractionShape_Sandbox"));
            Set(sandbox, "trash", trash);
            Set(sandbox, "inputHandlerCircleScissor", scissor);
            // Only the controller spawner starts in the list. The circle spawner is handed over as
            // a template, along with the root it goes under.
            Set(sandbox, "spawners", new List<SpawnerButton> { controllerSpawner });
            Set(sandbox, "spawnerPrefab", spawner);
            Set(sandbox, "spawnerRoot", spawners.gameObject);
            Set(sandbox, "fractionControllerSpawner", controllerSpawner.gameObject);
        }

        /// <summary>The GeometryBoard sandbox: its controller with the default config, the board (Canvas/Board, bound by the game's
        /// installer) whose pegs Canvas/Board/Point(x,y) are tapped to stretch elastics, and the board's three state managers
        /// (BoardStates, bound by their interfaces for the achievements).</summary>
        private static void GeometryBoardSandbox(Scene scene)
        {
            // Unlike the other scenes, this scene context gets no parent contract here.
            var context = new GameObject("SceneContext");
            Camera();
            Transform canvas = Canvas();
            HomeButton(canvas);

            var prefabs = FsUIChild<RectTransform>("BoardPrefabs", canvas);
            // The point templates stay inside an inactive container under the canvas.
            prefabs.gameObject.SetActive(false);
            var point = FsUIChild<Image>("Point", prefabs).gameObject.AddComponent<GeometryBoardPoint>();
            Set(point, "imgPoint", point.GetComponent<Image>());
            point.gameObject.AddComponent<Animator>();
            // FsUIChild adds the Animator, and the geo point then takes that same Animator.
            var geoPoint = FsUIChild<Animator>("GeoPoint", prefabs).gameObject.AddComponent<GeometryBoardGeoPoint>();
            Set(geoPoint, "animator", geoPoint.GetComponent<Animator>());
            var board = FsUIChild<GeometryBoardMain>("Board", canvas);
            // The board receives both templates. The inner Set returns the board for the outer
            // call.
            Set(Set(board, "pointPrefab", point), "geoPointPrefab", geoPoint);
            // The game's installer receives the board.
            Set(context.AddComponent<GeometryBoardGameInstaller>(), "geometryBoardMain", board);

            var states = new GameObject("BoardStates").AddComponent<ZenjectBinding>();
            // Binding by interfaces means consumers ask for the state managers' interfaces, not
            // their classes.
            states.BindType = ZenjectBinding.BindTypes.AllInterfaces;
            // All three managers share the BoardStates object and are listed in one binding.
            states.Components = new Component[]
            {
                states.gameObject.AddComponent<GeometryBoardStateManager>(),
                states.gameObject.AddComponent<GeometryBoardShapeStateManager>(),
                states.gameObject.AddComponent<GeometryBoardMoveDataStateManager>(),
            };
            AchievementMenu(context, canvas);

            var sandbox = new GameObject("GeometryBoard_Sandbox").AddComponent<GeometryBoard_Sandbox>();
            Set(sandbox, "activityName", "Gym_GeometryBoard_Sandbox");
            Set(sandbox, "activityType", ActivityType.Sandbox);
            // The default config is looked up by the same name that activityName is given.
            Set(sandbox, "m_DefaultConfig", StoredConfig("Gym_GeometryBoard_Sandbox"));
        }

        /// <summary>A shape's pointer handling as its prefab holds it: the trigger handler passing its events to the selected
        /// tools, and the trashable, both with the shape as root.</summary>
        private static void FsShape(GameObject root)
        {
            // Both parts are added to the shape's own object, and root points at that same object.
            Set(root.AddComponent<InputEventTriggerHandler>(), "root", root);
            Set(root.AddComponent<Trashable>(), "root", root);
        }

        /// <summary>A spawner button (a press dragged off it and let go spawns its prefab there, under root): its background,
        /// and its drag image (Drag, hidden).</summary>
        private static T FsSpawner<T>(string name, Transform parent, GameObject prefab, Transform root) where T : SpawnerButton
        {
            // The spawner's object gets an Image first, then the spawner component, and that Image
            // becomes its background.
            var spawner = FsUIChild<Image>(name, parent).gameObject.AddComponent<T>();
            // This sets the template to spawn and the transform that new copies go under.
            Set(Set(spawner, "prefabToSpawn", prefab), "rootSpawn", root);
            Set(spawner, "background", spawner.GetComponent<Image>());
            var drag = Image("Drag", spawner.transform);
            // The drag image starts hidden and is handed over as spawnImg.
            drag.gameObject.SetActive(false);
            Set(spawner, "spawnImg", drag);
            return spawner;
        }
    }
}
