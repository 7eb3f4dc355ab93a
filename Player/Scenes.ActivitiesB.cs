/*
 * Builds three activity scenes entirely in code and registers each builder under its scene name in
 * the scene table. Each builder creates a scene context whose parent contract is "Profile", then a
 * camera, a canvas with the home button and the activity's objects, and finally fills private
 * serialized fields through Set. Because the same helpers (Canvas, HomeButton, Prefabs, Button,
 * Label, Panel, Sprite) are shared across builders, the order matters wherever a later step finds
 * an object by name, such as canvas.Find("ButtonHome") after HomeButton. Templates go under the
 * object returned by Prefabs, while live objects go under the canvas or a scene root.
 */
using System.Collections.Generic;
using TalreLin.School.Activities._Quarantine.Template;
using TalreLin.AccountServices.Utilities;
using TalreLin.Entities;
using TalreLin.School.Activities.CountingJump_MiniGame.Entities;
using TalreLin.School.Activities.CountingJump_MiniGame.Installer;
using TalreLin.School.Activities.CountingJump_MiniGame.Systems;
using TalreLin.School.Activities.CountingJump_MiniGame.View;
using TalreLin.School.Activities.GreaterThan_Quiz.Scripts;
using TalreLin.School.Activities.GroupingMachine_Sandbox.Scripts.Controllers;
using TalreLin.School.Activities.GroupingMachine_Sandbox.Scripts.Entity;
using TalreLin.School.Activities.GroupingMachine_Sandbox.Scripts.Models;
using TalreLin.School.Activities.GroupingMachine_Sandbox.Scripts.View;
using TalreLin.School.Core.Valuables.Scripts;
using TalreLin.School.Core.Activities;
using TalreLin.School.Core.Activities.Quiz.Views;
using TalreLin.Zenject.SceneContextHierarchy;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zenject;

namespace Player
{
    /// <summary>The scenes of the GreaterThan quiz, CountingJump and the GroupingMachine sandbox.</summary>
    public static partial class Scenes
    {
        private static void RegisterActivitiesB()
        {
            // Each scene name is tied to the method that builds that scene's objects.
            SceneTable.Register("ScGreaterThan", GreaterThan);
            SceneTable.Register("ScCountingJump_MiniGame", CountingJump);
            SceneTable.Register("ScGroupingMachine_Sandbox", GroupingMachineSandbox);
        }

        /// <summary>A quiz's frame, as the quiz prefabs hold it: the star bar (bound with the home button for the quiz view),
        /// the config navigation (Canvas/ConfigNavigation, teachers only), the home button and the end popup's canvas.</summary>
        private static void QuizFrame(GameObject context, Transform canvas, ActivityController quiz, string activityName)
        {
            // The star bar is created without a parent. QuizFrame later binds it in the scene
            // context.
            var starBar = new GameObject("StarBar").AddComponent<ActivityQuizStarBarView>();
            var marks = new List<GameObject>();
            // This creates three marks, Mark1, Mark2 and Mark3, as sprites under the star bar, in
            // that order, and passes them as the m_MarkSpot list.
            for (int i = 1; i <= 3; i++) marks.Add(Sprite("Mark" + i, starBar.transform));
            Set(starBar, "m_MarkSpot", marks);
            HomeButton(canvas);
            // HomeButton must run first. Without a child named ButtonHome, Find returns null and
            // GetComponent throws.
            var loader = canvas.Find("ButtonHome").GetComponent<SceneContextMonoLoader>();
            // The star bar and the home button's loader become bound components of the scene
            // context, so they can be injected into the quiz.
            context.AddComponent<ZenjectBinding>().Components = new Component[] { starBar, loader };
            var appGameBase = new GameObject("AppGameBase").AddComponent<AppGameBase>();
            // The config navigation view gets a RectTransform at creation so that it can sit under
            // the canvas as a UI element.
            appGameBase.m_ConfNav = new GameObject("ConfigNavigation", typeof(RectTransform)).AddComponent<ActivityQuizConfigNavigationView>();
            appGameBase.m_ConfNav.transform.SetParent(canvas);
            Set(quiz, "activityName", activityName);
            Set(quiz, "activityType", ActivityType.Quiz);
            // The default config is the stored config looked up by the same activity name given to
            // activityName, so the two always agree.
            Set(quiz, "m_DefaultConfig", StoredConfig(activityName));
            Set(quiz, "m_StarBar", starBar);
            Set(quiz, "m_AppGB", appGameBase);
            // The end popup uses the main canvas, so the canvas must already carry a Canvas
            // component.
            Set(quiz, "canvasQuizPopup", canvas.GetComponent<Canvas>());
        }

        /// <summary>The GreaterThan quiz (PacPix): the two numbers (Canvas/Game/Left, Canvas/Game/Right), the PacPix showing the
        /// chosen sign (Canvas/Game/PacPix) and the sign buttons (Canvas/Game/ButtonLess, ButtonEqual, ButtonGreater), run by
        /// the game switcher; and the demo's flow: its intro, final panels (replay and return to the demo) and top-left button.</summary>
        private static void GreaterThan(Scene scene)
        {
            var context = new GameObject("SceneContext");
            // The "Profile" parent contract lets this scene context find its parent context by
            // that contract name.
            context.AddComponent<SceneContext>().ParentContractNames = new List<string> { "Profile" };
            Camera();
            Transform canvas = Canvas();
            var gle = new GameObject("PPXGameGLE").AddComponent<PPXGameGLE>();
            // The quiz frame runs before the board is built, so ButtonHome exists when the demo
            // looks it up at the end.
            QuizFrame(context, canvas, gle, "Gym_GreaterThan_Quiz");

            var board = new GameObject("Game", typeof(RectTransform));
            board.transform.SetParent(canvas);
            Set(gle, "m_Board", board);
            Set(gle, "m_LeftNumber", Label("Left", board.transform));
            Set(gle, "m_RightNumber", Label("Right", board.transform));
            // The PacPix gets an Image first and then the PacPixMgr on the same object. Its sign
            // label is its own child.
            var pacPix = new GameObject("PacPix").AddComponent<Image>().gameObject.AddComponent<PacPixMgr>();
            pacPix.transform.SetParent(board.transform);
            Set(pacPix, "m_Sign", Label("Sign", pacPix.transform));
            Set(gle, "m_PacPix", pacPix);
            // The sign values are -1 for less, 0 for equal and 1 for greater. Each iteration has
            // its own sign variable, so each lambda passes its own button's value to Answer, not
            // the last one.
            foreach (var (name, sign) in new[] { ("ButtonLess", -1), ("ButtonEqual", 0), ("ButtonGreater", 1) })
                Button(name, board.transform).onClick.AddListener(() => gle.Answer(sign));

            var game = new GameObject("GreaterThanGame").AddComponent<GreaterThanGame>();
            game.m_PPXMgr = pacPix;
            // The game switcher runs this single game and shows the sign through the same PacPix
            // that the game holds.
            game.m_LGame.Add(gle);

            var demo = new GameObject("GreaterThanDemo").AddComponent<GreaterThanDemo>();
            Set(demo, "m_TheGame", gle);
            Set(demo, "PanelIntro", Panel("PanelIntro", canvas).gameObject);
            Transform final = Panel("PanelFinal", canvas);
            Set(demo, "PanelFinal", final.gameObject);
            // The replay button in the final panel and the top-left button both carry a
            // BT_ReplayQuiz that points at the same demo.
            Set(Button("ButtonReplay", final).gameObject.AddComponent<BT_ReplayQuiz>(), "m_Demo", demo);
            Button("ButtonReturn", final).gameObject.AddComponent<BT_ReturnToPresentation>();
            Set(demo, "PanelFinal2", Panel("PanelFinal2", canvas).gameObject);
            Button goToQuiz = Button("ButtonTopLeftGoToQuiz", canvas);
            Set(goToQuiz.gameObject.AddComponent<BT_ReplayQuiz>(), "m_Demo", demo);
            Set(demo, "ButtonTopLeftGoToQuiz", goToQuiz.gameObject);
            // The demo gets the home button as the object it hides in the top-left corner. This
            // relies on QuizFrame having created ButtonHome.
            Set(demo, "ButtonTopLeftToHide", canvas.Find("ButtonHome").gameObject);
        }
    
        /// <summary>CountingJump: the start screen (Canvas/StartScreen/Button1..3, players), the players' jump pads
        /// (Canvas/Pads/NumericPad/ButtonN), the score (Canvas/Score), the game over screen with its button back to the start
        /// (Canvas/GameOver/ButtonStart) and the home button (shown on the start screen); under CountingJump the systems, the
        /// game entity, the players (ground at y -5) and the platforms, copied from the prefabs by the installer's
        /// factories.</summary>
        private static void CountingJump(Scene scene)
        {
            var context = new GameObject("SceneContext");
            // The same "Profile" parent contract is used here as in the other scenes.
            context.AddComponent<SceneContext>().ParentContractNames = new List<string> { "Profile" };
            Camera();
            Transform canvas = Canvas();
            HomeButton(canvas);
            var root = new GameObject("CountingJump").transform;
            var players = new GameObject("Players").transform;
            players.SetParent(root);
            // The Players container sits at y -5, so players spawned under it start at that
            // height.
            players.position = new Vector3(0, -5, 0);
            var platforms = new GameObject("Platforms").transform;
            platforms.SetParent(root);
            var pads = new GameObject("Pads", typeof(RectTransform)).transform;
            pads.SetParent(canvas);

            GameObject prefabs = Prefabs();
            // The type is fully qualified because inside namespace Player the bare name Player
            // means the namespace. The object carries an Entity, then the Player component, then a
            // Score.
            var player = new GameObject("Player").AddComponent<Entity>().gameObject.AddComponent<TalreLin.School.Activities.CountingJump_MiniGame.Entities.Player>();
            player.gameObject.AddComponent<Score>();
            player.transform.SetParent(prefabs.transform);
            Sprite("Sprite", player.transform);
            var platform = new GameObject("Platform").AddComponent<Entity>().gameObject.AddComponent<Platform>();
            platform.transform.SetParent(prefabs.transform);
            Sprite("Sprite", platform.transform);
            // The platform's Pivot is an empty child created here and assigned through the public
            // field.
            platform.Pivot = new GameObject("Pivot").transform;
            platform.Pivot.SetParent(platform.transform);
            var number = new GameObject("Number").AddComponent<TextMesh>();
            number.transform.SetParent(platform.transform);
            Set(platform, "numberText", number);
            // The number button template has a Text child. The numeric pads use it as their
            // buttonPrefab.
            Button numberButton = Button("NumberButton", prefabs.transform);
            Label("Text", numberButton.transform);
            var pad = new GameObject("NumericPad", typeof(RectTransform)).AddComponent<GridLayoutGroup>().gameObject.AddComponent<NumericPad>();
            pad.transform.SetParent(prefabs.transform);
            Set(pad, "buttonPrefab", numberButton);
            // The negative pad is copied after buttonPrefab is set, so it is cloned from a pad
            // that already has its button template.
            var negativePad = Object.Instantiate(pad, prefabs.transform);
            negativePad.name = "NumericPadNegative";

            // The installer gets every template and the container each one is spawned into.
            // Players go into the container at y -5, platforms into Platforms and pads into the
            // canvas's Pads.
            var installer = context.AddComponent<CountingJumpInstaller>();
            installer.numericPadPrefab = pad;
            installer.numericPadNegativePrefab = negativePad;
            installer.numericPadContainer = pads;
            installer.playerPrefab = player;
            installer.playerContainer = players;
            installer.platformPrefab = platform;
            installer.platformContainer = platforms;
            context.AddComponent<EntitySystemInstaller>();

            var game = new GameObject("Game").AddComponent<Entity>().gameObject.AddComponent<Game>();
            game.transform.SetParent(root);
            // This local helper creates an object named after the system type under the
            // CountingJump root. For example, System<ScoreSystem>() makes
            // CountingJump/ScoreSystem.
            T System<T>() where T : Component
            {
                var system = new GameObject(typeof(T).Name).AddComponent<T>();
                system.transform.SetParent(root);
                return system;
            }
            var playerSystem = System<PlayerSystem>();
            // Colors and tags are listed in the same order: red, green and blue in both lists.
            Set(playerSystem, "colors", new List<Color> { Color.red, Color.green, Color.blue });
            Set(playerSystem, "colorTags", new List<string> { "red", "green", "blue" });
            // The player system and the installer receive the same Players container.
            Set(playerSystem, "playerContainer", players);
            System<PlayerMovementSystem>();
            var generation = System<PlatformGenerationSystem>();
            Set(generation, "platformContainer", platforms);
            System<PlatformBusySystem>();
            System<PlatformExplosionSystem>();
            System<ScoreSystem>();
            var scoreView = new GameObject("Score").AddComponent<ScoreView>();
            scoreView.transform.SetParent(canvas);
            Set(scoreView, "scoreText", Label("Text", scoreView.transform));
            Set(System<ScoreViewSystem>(), "scoreView", scoreView);
            // The pad view system is given the same Pads container that the installer fills.
            System<NumericPadViewSystem>().numericPadContainer = pads;
            System<ResetSystem>();
            // The music source is added to the CountingJump root object itself, not to the
            // MusicSystem object.
            Set(System<MusicSystem>(), "music", root.gameObject.AddComponent<AudioSource>());
            Transform gameOver = Panel("GameOver", canvas);
            Set(System<GameOverSystem>(), "gameOverScreen", gameOver.gameObject);

            var startScreen = new GameObject("StartScreen").AddComponent<Image>().gameObject.AddComponent<StartScreen>();
            startScreen.transform.SetParent(canvas);
            // There are three buttons, Button1 to Button3, in that order, for the player-count
            // choices.
            Set(startScreen, "playerCountButtons", new List<Button> { Button("Button1", startScreen.transform), Button("Button2", startScreen.transform), Button("Button3", startScreen.transform) });
            var start = System<StartSystem>();
            Set(start, "startScreen", startScreen);
            Set(start, "game", game);
            // ButtonStart is created inside the GameOver panel, which is the screen that returns
            // play to the start.
            Set(start, "goToStart", Button("ButtonStart", gameOver));
            Set(start, "playerSystem", playerSystem);
            Set(start, "platformgenerationSystem", generation);
            // A TimedButton is added to the existing home button. This relies on HomeButton having
            // run above.
            Set(start, "homeButton", canvas.Find("ButtonHome").gameObject.AddComponent<TimedButton>());
        }
    
        /// <summary>The GroupingMachine sandbox: a machine of one platform (Machine/RootPlatform: its value and the chain's
        /// total, its blinds, its add button chaining a platform on its right, "platform1"..., and its cut button splitting
        /// the chain there) and six apples (Apples/Apple1..6) dragged onto the platforms or off them; the scene's state
        /// manager reads the machines and the loose apples.</summary>
        private static void GroupingMachineSandbox(Scene scene)
        {
            var context = new GameObject("SceneContext");
            // The "Profile" parent contract is used here too.
            context.AddComponent<SceneContext>().ParentContractNames = new List<string> { "Profile" };
            Camera();
            HomeButton(Canvas());
            var machine = new GameObject("Machine").transform;
            var manager = machine.gameObject.AddComponent<GroupingPlatformManager>();
            // The platform template is built under the object returned by Prefabs, and the Machine
            // transform is the container new platforms go into. The result of the inner Set is the
            // target of the outer Set.
            Set(Set(manager, "platformPrefab", GroupingPlatform(Prefabs().transform)), "container", machine);
            var slicer = machine.gameObject.AddComponent<GroupingPlatformSlicer>();
            var state = machine.gameObject.AddComponent<GroupingMachineStateManager>();
            // The manager and the slicer are bound by their own types.
            context.AddComponent<ZenjectBinding>().Components = new Component[] { manager, slicer };
            var stateBinding = context.AddComponent<ZenjectBinding>();
            stateBinding.Components = new Component[] { state };
            // The state manager is bound by all of its interfaces instead, so code that asks for
            // those interfaces receives it.
            stateBinding.BindType = ZenjectBinding.BindTypes.AllInterfaces;
            // A second platform, built directly under Machine, is the live root platform at (-3,
            // -2). The template stays under the prefabs.
            GroupingPlatform(machine).transform.position = new Vector3(-3, -2, 0);

            var apples = new GameObject("Apples").transform;
            for (int i = 1; i <= 6; i++)
            {
                var apple = new GameObject("Apple" + i).AddComponent<Valuable>();
                apple.transform.SetParent(apples);
                // The x position is i - 4, so the apples stand at x = -3, -2, -1, 0, 1 and 2, all
                // at y = 2.
                apple.transform.position = new Vector3(i - 4, 2, 0);
                // Every apple has the value 1.
                Set(apple, "m_Value", 1f);
                apple.gameObject.AddComponent<GroupableValuable>();
                Sprite("Sprite", apple.transform);
            }
        }

        /// <summary>A grouping platform: its base sprite, where entities rest, its value and total, its blinds and its add and
        /// cut buttons.</summary>
        private static GroupingPlatform GroupingPlatform(Transform parent)
        {
            // The model and the platform share one GameObject named "Platform", and the platform
            // holds the model.
            var model = new GameObject("Platform").AddComponent<GroupingPlatformModel>();
            model.transform.SetParent(parent);
            var platform = model.gameObject.AddComponent<GroupingPlatform>();
            Set(platform, "model", model);
            Sprite("Base", platform.transform);
            var hover = new GameObject("HoverLowerLimit").transform;
            hover.SetParent(platform.transform);
            // The hover lower limit is a child 0.5 units above the platform's origin.
            hover.localPosition = new Vector3(0, 0.5f, 0);
            Set(platform, "hoverLowerLimit", hover);
            var value = new GameObject("Value").AddComponent<TextMesh>();
            value.transform.SetParent(platform.transform);
            Set(platform, "valueText", value);
            var total = new GameObject("Total").AddComponent<TextMesh>();
            total.transform.SetParent(platform.transform);
            Set(platform, "totalText", total);
            // The four buttons are all children of the platform, so each platform copy carries its
            // own set.
            Set(platform, "valueBlindButton", Button("ButtonBlind", platform.transform));
            Set(platform, "totalBlindButton", Button("ButtonBlindTotal", platform.transform));
            Set(platform, "addButton", Button("ButtonAdd", platform.transform));
            Set(platform, "cutButton", Button("ButtonCut", platform.transform));
            return platform;
        }
    }
}
