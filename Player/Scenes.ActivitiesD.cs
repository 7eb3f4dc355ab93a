using System.Collections.Generic;
using TalreLin.AccountServices.UserDialog;
using TalreLin.AccountServices.UserDialog.Choice;
using TalreLin.School.Activities._Quarantine.Template;
using TalreLin.School.Activities.Mega_Sandbox;
using TalreLin.School.Activities.Mission_Quiz;
using TalreLin.School.Activities.NoomH_Sandbox;
using TalreLin.School.Activities.NoomV_Sandbox.HelpMenu;
using TalreLin.School.Activities.NumberBond2_Quiz;
using TalreLin.School.Activities.Sequence_Quiz;
using TalreLin.School.Activities.SliceNumbers_Quiz.Layout;
using TalreLin.School.Activities.SliceNumbers_Quiz.Quiz;
using TalreLin.School.Activities.SliceNumbers_Quiz.RodSystem;
using TalreLin.School.Activities.SliceNumbers_Quiz.SliceSystem;
using TalreLin.School.Activities.Sign_Sandbox;
using TalreLin.School.Activities.Square100Blitz_Quiz.Scripts;
using TalreLin.School.Core.Activities;
using TalreLin.School.Core.Activities.Quiz.Views;
using TalreLin.School.Core.Menus.ControlPanel;
using TalreLin.School.Core.Menus.ControlPanel.View;
using TalreLin.School.Core.Menus.ErrorFeedback;
using TalreLin.School.Core.Tools.EntitySystem;
using TalreLin.School.Core.Tools.EntitySystem.Spawner;
using TalreLin.School.Core.Tools.EntitySystem.ViewController;
using TalreLin.School.Core.Tools.Nums.Scripts;
using TalreLin.School.Core.Tools.Pipes2D;
using TalreLin.School.Core.Tools.PlaceValueCube.Entity;
using TalreLin.School.Core.Tools.PlaceValueCube.Installers;
using TalreLin.School.Demo;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zenject;

namespace Player
{
    /// <summary>The scenes of the activities Mega, Sign, Mission, NumberBond2, SliceNumbers, NoomV, Square100Blitz,
    /// NoomModel2 and Sequence, as their prefabs hold them.</summary>
    public static partial class Scenes
    {
        private static void RegisterActivitiesD()
        {
            SceneTable.Register("ScMegaSandBox", MegaSandbox);
            SceneTable.Register("ScSignSbx", SignSandbox);
            SceneTable.Register("ScMission_Quiz", MissionQuiz);
            SceneTable.Register("ScNumberBond2_Quiz", NumberBond2Quiz);
            SceneTable.Register("ScSliceNumbers_Quiz", SliceNumbersQuiz);
            SceneTable.Register("ScNoomV_Sandbox", NoomVSandbox);
            SceneTable.Register("ScSquare100Blitz_Quiz", Square100BlitzQuiz);
            SceneTable.Register("ScNoomModel2_Sandbox", NoomModel2Sandbox);
            SceneTable.Register("ScSequence_Quiz", SequenceQuiz);
        }

        /// <summary>The sequence tiles (no quiz names a controller for them): five spots in a row (Tiles/Spot1..5), each with
        /// its hexagon tile (Spot/Hexa: the valuable it shows under Root, fitted in its collider; its hexagon and circle
        /// backdrops); the home button.</summary>
        private static void SequenceQuiz(Scene scene)
        {
            new GameObject("SceneContext").AddComponent<SceneContext>().ParentContractNames = new List<string> { "Profile" };
            Camera();
            HomeButton(Canvas());
            var tiles = new GameObject("Tiles");
            for (int i = 1; i <= 5; i++)
            {
                var spot = new GameObject("Spot" + i).AddComponent<HexaSpot>();
                spot.transform.SetParent(tiles.transform);
                spot.transform.position = new Vector3(-9 + 3 * i, 0, 0);
                var hexa = new GameObject("Hexa").AddComponent<Hexa>();
                hexa.transform.SetParent(spot.transform, false);
                var root = new GameObject("Root");
                root.transform.SetParent(hexa.transform, false);
                var box = hexa.gameObject.AddComponent<BoxCollider>();
                box.size = new Vector3(2, 2, 1);
                GameObject hexagon = Sprite("HexaSprite", hexa.transform);
                Set(Set(Set(hexa, "m_Root", root), "m_BxCol", box), "m_SpriteRnd", hexagon.GetComponent<SpriteRenderer>());
                Set(Set(hexa, "m_HexaSprite", hexagon.GetComponent<SpriteRenderer>()), "m_CircleSprite", Sprite("CircleSprite", hexa.transform).GetComponent<SpriteRenderer>());
                spot.m_Hexa = hexa;
            }
        }

        /// <summary>The second modelisation sandbox as the repo has it: its component (whose settings come from the
        /// product; its model tool is not in the repo) and the home button.</summary>
        private static void NoomModel2Sandbox(Scene scene)
        {
            new GameObject("SceneContext").AddComponent<SceneContext>().ParentContractNames = new List<string> { "Profile" };
            Camera();
            HomeButton(Canvas());
            new GameObject("ModelisationSbx2").AddComponent<TalreLin.School.Activities.NoomModel2_Sandbox.ModelisationSbx2>();
        }

        /// <summary>The hundred-square flash cards (no quiz names a controller for them): three cartons (Cartons/Carton1..3),
        /// each making its flash card from the card prefab when given a value (the old one cleared) and fitting its collider
        /// to it; the home button.</summary>
        private static void Square100BlitzQuiz(Scene scene)
        {
            new GameObject("SceneContext").AddComponent<SceneContext>().ParentContractNames = new List<string> { "Profile" };
            Camera();
            HomeButton(Canvas());
            var card = new GameObject("CartonEclair").AddComponent<VlbCartonEclair>();
            card.transform.SetParent(Prefabs().transform);
            var cartons = new GameObject("Cartons");
            for (int i = 1; i <= 3; i++)
            {
                var carton = new GameObject("Carton" + i).AddComponent<Carton>();
                carton.transform.SetParent(cartons.transform);
                carton.transform.position = new Vector3(-6 + 4 * i, 0, 0);
                Set(Set(carton, "m_VlbC", card), "m_BxCol", carton.gameObject.AddComponent<BoxCollider>());
                Set(carton, "m_ClearOnChange", true);
            }
        }

        /// <summary>The vertical noom sandbox: the noom board and its pipe (Pipes/PipeNums) over the nooms' tool and the
        /// sandbox (NoomSbx), and the help windows (Canvas/Help: Horizontal, Vertical, ToolHorizontal, ToolVertical, each
        /// showing its Window),
        /// of which the orientation selector keeps the vertical pair and hands it to the control panel.</summary>
        private static void NoomVSandbox(Scene scene)
        {
            var context = new GameObject("SceneContext");
            var (canvas, pipes, noom) = NoomBoard(context);
            Nooms<NoomSbx>("NoomSbx", "Gym_NoomV_Sandbox", noom);
            Pipe("PipeNums", pipes, new Vector3(0, -4, 0));
            var help = new GameObject("Help", typeof(RectTransform)).AddComponent<HelpWindowOrientationSelector>();
            help.transform.SetParent(canvas);
            foreach (string window in new[] { "Horizontal", "Vertical", "ToolHorizontal", "ToolVertical" })
            {
                var displayer = new GameObject(window, typeof(RectTransform)).AddComponent<TalreLin.School.Helps.HelpDisplayer>();
                displayer.transform.SetParent(help.transform);
                Image("Window", displayer.transform);
                Set(help, "helpWindow" + window, displayer.gameObject);
            }
            Set(Set(help, "vertical", true), "forceHorizontalPlatforms", new List<RuntimePlatform>());
        }

        /// <summary>The slice quiz: the wave system (bound as IWaveSystem) and its entities' container (Rods), the layout
        /// and slice systems, the waves' container, the unit systems (SliceNumbers/Length: m, dm, cm), and the rod wave
        /// prefab with its rods (Rod1..Rod5 and their Trait
        /// twins: a collider one unit wide and 1.5 units long per size, standing on its position); the entity managers'
        /// installer on the context.</summary>
        private static void SliceNumbersQuiz(Scene scene)
        {
            SliceGameAppQuiz quiz = QuizFrame<SliceGameAppQuiz>("Gym_SliceNumbers_Quiz", out Transform canvas, out SceneContext context);
            context.gameObject.AddComponent<TalreLin.School.Activities.CountingJump_MiniGame.Installer.EntitySystemInstaller>();
            var waves = new GameObject("WaveSystem").AddComponent<TalreLin.School.Activities.SliceNumbers_Quiz.WaveSystem.WaveSystem>();
            Set(waves, "waveEntityContainer", new GameObject("Rods").transform);
            var binding = waves.gameObject.AddComponent<ZenjectBinding>();
            binding.Components = new Component[] { waves };
            binding.BindType = ZenjectBinding.BindTypes.AllInterfaces;
            Set(quiz, "layoutSystem", new GameObject("LayoutSystem").AddComponent<LayoutSystem>());
            Set(quiz, "rodSliceSystem", new GameObject("RodSliceSystem").AddComponent<RodSliceSystem>());
            Set(quiz, "waveContainer", new GameObject("Waves").transform);
            Set(quiz, "unitSystems", new[] { Resources.Load<TalreLin.UnitSystem.UnitSystem>("SliceNumbers/Length") });

            var prefabs = Prefabs();
            var rods = new List<Transform>();
            foreach (RodPrefabNames name in System.Enum.GetValues(typeof(RodPrefabNames)))
            {
                var rod = new GameObject(name.ToString()).AddComponent<Sliceable>();
                rod.transform.SetParent(prefabs.transform);
                float length = 1.5f * int.Parse(name.ToString().Substring(3, 1));
                var box = rod.gameObject.AddComponent<BoxCollider>();
                box.size = new Vector3(1, length, 1);
                box.center = new Vector3(0, length * 0.5f, 0);
                rod.gameObject.AddComponent<SpriteRenderer>();
                rods.Add(rod.transform);
            }
            var wave = new GameObject("RodWave").AddComponent<TalreLin.Entities.Entity>().gameObject.AddComponent<RodWave>();
            wave.transform.SetParent(prefabs.transform);
            Set(wave, "entityPrefabs", rods);
            Set(quiz, "rodWavePrefab", wave);
        }

        /// <summary>The number-bond quiz: the bond (Canvas/Bond/Whole, Left, Right), its four equations on the board (Eqt0..Eqt3,
        /// a touch hides one), the answer field (Canvas/Answer) and its button (Canvas/ButtonValidate).</summary>
        private static void NumberBond2Quiz(Scene scene)
        {
            NbrBondQuiz2 quiz = QuizFrame<NbrBondQuiz2>("Gym_NumberBond2_Quiz", out Transform canvas);
            var bond = new GameObject("Bond", typeof(RectTransform));
            bond.transform.SetParent(canvas);
            Set(Set(quiz, "m_Whole", Label("Whole", bond.transform)), "m_Left", Label("Left", bond.transform));
            Set(quiz, "m_Right", Label("Right", bond.transform));
            var equations = new List<TextMesh>();
            for (int i = 0; i < 4; i++)
            {
                var equation = new GameObject("Eqt" + i).AddComponent<TextMesh>();
                equation.transform.position = new Vector3(4, 3 - 2 * i, 0);
                equation.gameObject.AddComponent<BoxCollider>().size = new Vector3(4, 1, 1);
                Set(equation.gameObject.AddComponent<NbrBondQuiz2_HideEqt>(), "m_NbrBondQuiz2", quiz).m_WhichEqt = i;
                equations.Add(equation);
            }
            Set(quiz, "m_Equations", equations);
            Set(Set(quiz, "m_Answer", Field("Answer", canvas)), "m_Validate", Button("ButtonValidate", canvas));
        }

        /// <summary>What the quiz prefabs share: the scene context under the profile's, the camera, the canvas with the
        /// home button (its loader bound: the quiz's result popup goes home through it), the star bar (StarBar, its three marks), the backdrop with its config navigation, and the error
        /// feedback; the quiz itself (named after its type) with its name, stored config, star bar,
        /// backdrop and popup canvas.</summary>
        private static T QuizFrame<T>(string activity, out Transform canvas) where T : ActivityController =>
            QuizFrame<T>(activity, out canvas, out _);

        private static T QuizFrame<T>(string activity, out Transform canvas, out SceneContext context) where T : ActivityController
        {
            context = new GameObject("SceneContext").AddComponent<SceneContext>();
            context.ParentContractNames = new List<string> { "Profile" };
            Camera();
            canvas = Canvas();
            HomeButton(canvas);
            var starBar = new GameObject("StarBar").AddComponent<ActivityQuizStarBarView>();
            var marks = new List<GameObject>();
            for (int i = 1; i <= 3; i++) marks.Add(Sprite("Mark" + i, starBar.transform));
            Set(starBar, "m_MarkSpot", marks);
            var backdrop = new GameObject("AppGameBase").AddComponent<AppGameBase>();
            backdrop.m_ConfNav = new GameObject("ConfigNavigation", typeof(RectTransform)).AddComponent<ActivityQuizConfigNavigationView>();
            backdrop.m_ConfNav.transform.SetParent(canvas);
            var error = new GameObject("ErrorNotifier").AddComponent<ErrorNotifier>();
            Set(error, "errorClip", Resources.Load<AudioClip>("Sounds/Error"));
            var home = canvas.Find("ButtonHome").GetComponent<TalreLin.Zenject.SceneContextHierarchy.SceneContextMonoLoader>();
            context.gameObject.AddComponent<ZenjectBinding>().Components = new Component[] { starBar, error, home };
            T quiz = new GameObject(typeof(T).Name).AddComponent<T>();
            Set(Set(quiz, "activityName", activity), "activityType", ActivityType.Quiz);
            Set(quiz, "m_DefaultConfig", StoredConfig(activity));
            Set(Set(quiz, "m_StarBar", starBar), "m_AppGB", backdrop);
            return Set(quiz, "canvasQuizPopup", canvas.GetComponent<Canvas>());
        }

        /// <summary>The mission quiz: the step title, the questions (Canvas/Mission/Questions/Question(Clone)/Buttons/
        /// ButtonLine0/Answer(Clone), each toggled by a click), the validate and previous buttons (Canvas/Mission/
        /// ButtonValidate, ButtonPrevious) and the end panel (Canvas/End, its button wins the quiz's star).</summary>
        private static void MissionQuiz(Scene scene)
        {
            Mission_Quiz quiz = QuizFrame<Mission_Quiz>("Gym_Mission_Quiz", out Transform canvas);
            var prefabs = new GameObject("Prefabs", typeof(RectTransform));
            prefabs.transform.SetParent(canvas);
            prefabs.SetActive(false);
            var answer = new GameObject("Answer", typeof(RectTransform)).AddComponent<MissionAnswerButton>();
            answer.transform.SetParent(prefabs.transform);
            Button answerButton = answer.gameObject.AddComponent<Image>().gameObject.AddComponent<Button>();
            Set(Set(answer, "button", answerButton), "text", Label("Text", answer.transform));
            Set(Set(answer, "image", Image("Image", answer.transform)), "selectedMark", Panel("Selected", answer.transform).gameObject);
            var question = new GameObject("Question", typeof(RectTransform)).AddComponent<MissionStepQuestion>();
            question.transform.SetParent(prefabs.transform);
            var view = question.gameObject.AddComponent<MissionStepQuestionView>();
            Set(question, "view", view);
            Set(Set(view, "rootTransform", question.transform), "questionTitle", Label("Title", question.transform));
            var buttons = new GameObject("Buttons", typeof(RectTransform));
            buttons.transform.SetParent(question.transform);
            Set(Set(view, "answerButtonPrefab", answer), "rootButtons", buttons.transform);

            var mission = new GameObject("Mission", typeof(RectTransform)).AddComponent<MissionController>();
            mission.transform.SetParent(canvas);
            var questions = new GameObject("Questions", typeof(RectTransform));
            questions.transform.SetParent(mission.transform);
            Set(Set(mission, "questionRoot", questions.transform), "questionPrefab", question);
            Set(mission, "stepTitle", Label("StepTitle", mission.transform));
            Button validate = Button("ButtonValidate", mission.transform);
            validate.onClick.AddListener(mission.ValidateStep);
            Set(Set(mission, "validateButton", validate.GetComponent<Image>()), "validateText", Label("Text", validate.transform));
            Button previous = Button("ButtonPrevious", mission.transform);
            previous.onClick.AddListener(mission.PreviousStep);
            Set(Set(mission, "precButton", previous.gameObject), "precText", Label("Text", previous.transform));
            Set(Set(mission, "validateEnable", Color.green), "validateDisable", Color.gray);

            Transform end = Panel("End", canvas);
            Button("ButtonEnd", end).onClick.AddListener(quiz.LaunchStarBBarWin);
            Set(Set(quiz, "missionController", mission), "endGO", end.gameObject);
            Set(quiz, "endImage", Image("Image", end));
        }

        /// <summary>The noom sandbox: the pipe (Pipes/PipeNums, a click makes a noom of the value its wheel Pipes/PipeNums/Wheel shows)
        /// over the nooms' manager, spawner, slicer and the sandbox itself (MegaSbx), the control panel, the home button,
        /// the achievements menu, and the demo's overlay (Canvas/Demo: its panels, the quiz button, the lab button on
        /// the final panel), which runs only in demo mode.</summary>
        private static void MegaSandbox(Scene scene)
        {
            var context = new GameObject("SceneContext");
            var (canvas, pipes, noom) = NoomBoard(context);
            PipeButton pipe = Pipe("PipeNums", pipes, new Vector3(-6, -4, 0));
            MegaSbx sandbox = Nooms<MegaSbx>("MegaSbx", "Gym_Mega_Sandbox", noom);
            Set(sandbox, "m_PipeNums", pipe);
            Button wheel = Wheel("Wheel", pipe);
            Set(Set(sandbox, "m_Wheel", wheel), "m_WheelValue", wheel.GetComponentInChildren<Text>());

            var demo = new GameObject("Demo", typeof(RectTransform)).AddComponent<MegaSandboxDemo>();
            demo.transform.SetParent(canvas);
            Set(demo, "TheMainScene", sandbox);
            var hand = new GameObject("HandAnimator").AddComponent<DemoHandAnimator>();
            Set(Set(hand, "m_HandAnim", Sprite("Hand", hand.transform)), "m_LDotedLine", new List<SpriteRenderer>());
            Set(demo, "m_HandAnimator", hand);
            foreach (string panel in new[] { "PanelIntro", "PanelClickOnTube", "PanelClickSeveralTimes", "PanelSlice", "PanelEat", "PanelFinal", "PanelInfo" })
                Set(demo, panel, Panel(panel, demo.transform).gameObject);
            var info = new GameObject("Text").AddComponent<TextMesh>();
            info.transform.SetParent(demo.transform.Find("PanelInfo"));
            Set(demo, "PanelInfoText", info);
            Set(demo, "PanelClickOnTube_LeftArrow", Sprite("LeftArrow", hand.transform));
            Set(demo, "PanelClickOnTube_RightArrow", Sprite("RightArrow", hand.transform));
            Transform final = demo.transform.Find("PanelFinal");
            Set(Button("ButtonGoToLab", final).gameObject.AddComponent<BT_GoToDemoLab>(), "m_Demo", demo);
            Set(Button("ButtonContinue", final).gameObject.AddComponent<BT_ContinueDemoNoom>(), "m_Demo", demo);
            Set(demo, "ButtonGoToQuiz", final.Find("ButtonGoToLab").gameObject);
            Set(demo, "ButtonTopLeftGoToQuiz", EndDemoButton(canvas));
            Set(demo, "ButtonTopLeftToHide", canvas.Find("ButtonHome").gameObject);
        }

        /// <summary>The inequality sandbox: a pipe on each side (Pipes/PipeLeft, Pipes/PipeRight, their wheels beside
        /// them) over the nooms' tool and the sandbox (SandBoxGLE), the sign between the sides (Canvas/Sign), the central
        /// button (Canvas/ButtonEquation) and the equation (Canvas/Equation), the control panel, the home button, the
        /// achievements menu, and the demo's overlay (Canvas/Demo), which runs only in demo mode; its final panel's
        /// button opens the GreaterThan quiz.</summary>
        private static void SignSandbox(Scene scene)
        {
            var context = new GameObject("SceneContext");
            var (canvas, pipes, noom) = NoomBoard(context);
            PipeButton left = Pipe("PipeLeft", pipes, new Vector3(-6, -4, 0));
            PipeButton right = Pipe("PipeRight", pipes, new Vector3(6, -4, 0));
            SandBoxGLE sandbox = Nooms<SandBoxGLE>("SandBoxGLE", "Gym_Sign_Sandbox", noom);
            Set(Set(sandbox, "m_PipeLeft", left), "m_PipeRight", right);
            Set(sandbox, "m_Entities", sandbox.GetComponent<ValuableEntityManager>());
            Button wheelLeft = Wheel("Wheel", left);
            Button wheelRight = Wheel("Wheel", right);
            Set(Set(sandbox, "m_WheelLeft", wheelLeft), "m_WheelRight", wheelRight);
            Set(Set(sandbox, "m_WheelLeftValue", wheelLeft.GetComponentInChildren<Text>()), "m_WheelRightValue", wheelRight.GetComponentInChildren<Text>());
            Set(sandbox, "m_ButtonEquation", Button("ButtonEquation", canvas));
            Set(Set(sandbox, "m_TextSign", Label("Sign", canvas)), "m_TextEquation", Label("Equation", canvas));

            var demo = new GameObject("Demo", typeof(RectTransform)).AddComponent<SignSandboxDemo>();
            demo.transform.SetParent(canvas);
            Set(demo, "TheMainScene", sandbox);
            foreach (string panel in new[] { "PanelIntro", "PanelClickOnTube", "PanelClickBothTubes", "PanelClickSeveralTimes", "PanelLookSign",
                "PanelExplain1", "PanelExplain2", "PanelExplain3", "PanelUseWheel", "PanelShowEquation", "PanelFinal" })
                Set(demo, panel, Panel(panel, demo.transform).gameObject);
            Set(demo, "PanelClickOnTube_LeftArrow", Sprite("LeftArrow", pipes));
            Set(demo, "PanelClickOnTube_RightArrow", Sprite("RightArrow", pipes));
            Set(Set(demo, "LeftWheel", wheelLeft.gameObject), "RightWheel", wheelRight.gameObject);
            Set(Set(demo, "LeftWhiteWheel", Sprite("LeftWhiteWheel", pipes)), "RightWhiteWheel", Sprite("RightWhiteWheel", pipes));
            Transform final = demo.transform.Find("PanelFinal");
            Button quiz = Button("ButtonGoToQuiz", final);
            quiz.onClick.AddListener(demo.StartQuiz);
            Button("ButtonContinue", final).onClick.AddListener(demo.ButtonContinue);
            Set(demo, "ButtonGoToQuiz", quiz.gameObject);
            Set(demo, "ButtonTopLeftGoToQuiz", EndDemoButton(canvas));
            Set(demo, "ButtonTopLeftToHide", canvas.Find("ButtonHome").gameObject);
        }

        /// <summary>What the noom activities' prefabs share: the scene context (under the profile's) with the cube
        /// settings the spawner reads, the camera, the canvas with the home button, the achievements menu, the control
        /// panel (its Tools and Options panels and their items: Tools/Container/Hand, Rubber; Options/Container/Help,
        /// HelpTools, Input; the eraser, hidden), the choice dialog, the world-space canvas the pipes
        /// stand on (Pipes), and the noom prefab (a column one unit wide per unit, dragged and eating what it is dropped
        /// on). Gives the canvas, the pipes' canvas and the noom prefab.</summary>
        private static (Transform, Transform, Nums) NoomBoard(GameObject context)
        {
            var settings = new PlaceValueEntityManager.Settings();
            Set(settings, "settings", new List<PlaceValueEntityManager.Settings.Cube> { new PlaceValueEntityManager.Settings.Cube { place = 0, scale = Vector3.one } });
            var pools = new PlaceValueEntityPoolManager.Settings();
            Set(pools, "pools", new List<PlaceValueEntityPoolManager.Settings.Pool>());
            Set(Set(context.AddComponent<PlaceValueCubeInstaller>(), "cubeSettings", settings), "poolSettings", pools);
            Camera();
            Transform canvas = Canvas();
            HomeButton(canvas);

            var panels = new GameObject("ControlPanel", typeof(RectTransform)).AddComponent<ControlPanelManager>();
            panels.transform.SetParent(canvas);
            var input = panels.gameObject.AddComponent<ControlPanelInputController>();
            var pipeStyle = panels.gameObject.AddComponent<ControlPanelInputPipeController>();
            foreach (string name in new[] { "Tools", "Options" })
            {
                var panel = new GameObject(name).AddComponent<ControlPanelView>();
                panel.transform.SetParent(panels.transform);
                Set(panel, "toggleButton", Button("Toggle", panel.transform));
                var container = new GameObject("Container", typeof(RectTransform));
                container.transform.SetParent(panel.transform);
                Set(panel, "container", container.transform);
            }
            var rubber = new GameObject("Rubber").AddComponent<TalreLin.School.Core.Tools.Rubber>();
            rubber.gameObject.SetActive(false);
            Set(panels.gameObject.AddComponent<ControlPanelOptionController>(), "rubber", rubber);
            Transform options = panels.transform.Find("Options/Container");
            var inputItem = new GameObject("Input").AddComponent<ToggleGroup>().gameObject.AddComponent<ControlPanelToggleGroupItemView>();
            inputItem.transform.SetParent(options);
            Set(inputItem, "toggleGroup", inputItem.GetComponent<ToggleGroup>());
            foreach (string style in new[] { "Pipe", "Write" })
                Toggle(style, inputItem.transform, style == "Pipe").group = inputItem.GetComponent<ToggleGroup>();
            foreach (var (item, panel) in new[] { ("Hand", "Tools"), ("Rubber", "Tools"), ("Help", "Options"), ("HelpTools", "Options") })
            {
                var toggleItem = new GameObject(item).AddComponent<ControlPanelToggleItemView>();
                toggleItem.transform.SetParent(panels.transform.Find(panel + "/Container"));
                Set(toggleItem, "toggle", Toggle("Toggle", toggleItem.transform, false));
            }

            var dialogs = new GameObject("Dialogs").AddComponent<UserDialogManager>();
            dialogs.transform.SetParent(canvas);
            var choice = new GameObject("Choice").AddComponent<CanvasGroup>().gameObject.AddComponent<ChoiceUserDialog>();
            Set(choice, "invisibleOnStart", true);
            choice.transform.SetParent(dialogs.transform);
            var dialogBinding = context.AddComponent<ZenjectBinding>();
            dialogBinding.Components = new Component[] { dialogs };
            dialogBinding.BindType = ZenjectBinding.BindTypes.AllInterfaces;
            context.AddComponent<ZenjectBinding>().Components = new Component[] { panels, input, pipeStyle };

            var pipes = new GameObject("Pipes", typeof(RectTransform)).AddComponent<Canvas>();
            pipes.renderMode = RenderMode.WorldSpace;
            pipes.worldCamera = UnityEngine.Camera.main;

            var noom = new GameObject("Nums").AddComponent<Nums>();
            noom.transform.SetParent(Prefabs().transform);
            noom.gameObject.AddComponent<BoxCollider>();
            noom.gameObject.AddComponent<Dragable>();
            noom.gameObject.AddComponent<NumsEater>();
            new GameObject("Value").AddComponent<TextMesh>().transform.SetParent(noom.transform);

            AchievementMenu(context, canvas);
            return (canvas, pipes.transform, noom);
        }

        /// <summary>A pipe on the world-space canvas: a click makes a noom of its value.</summary>
        private static PipeButton Pipe(string name, Transform pipes, Vector3 position)
        {
            Button button = Button(name, pipes);
            button.transform.position = position;
            var pipe = button.gameObject.AddComponent<PipeButton>();
            return Set(Set(pipe, "button", button), "input", Field("Input", button.transform));
        }

        /// <summary>A pipe's wheel (PIPE/Wheel), beside it, showing the pipe's value (PIPE/Wheel/Value).</summary>
        private static Button Wheel(string name, PipeButton pipe)
        {
            Button wheel = Button(name, pipe.transform);
            wheel.transform.position = pipe.transform.position + new Vector3(pipe.transform.position.x < 0 ? 2.5f : -2.5f, 1, 0);
            Label("Value", wheel.transform).text = "1";
            return wheel;
        }

        /// <summary>The nooms' tool with the activity beside it (one GameObject, so the entity manager tells the
        /// activity of each noom in play): the manager, its slicer, the spawner (cap 20) and the controller making one
        /// noom of the pipe's number; the activity with its name and stored config.</summary>
        private static T Nooms<T>(string name, string activity, Nums noom) where T : ActivityController
        {
            var tool = new GameObject(name);
            var manager = Set(tool.AddComponent<ValuableEntityManager>(), "numsSlicer", tool.AddComponent<NumsSlicer>());
            var spawner = Set(tool.AddComponent<EntitySpawner>(), "entityManager", manager);
            Set(Set(Set(spawner, "settings", new EntitySpawnerBase.Settings { max = 20 }), "scaleDuration", 0.05f), "scaleSmoothTime", 0.2f);
            var controller = tool.AddComponent<NoomsSpawnerController>();
            Set(Set(Set(controller, "camera", UnityEngine.Camera.main), "spawner", spawner), "outputPrefab", noom);
            T sandbox = tool.AddComponent<T>();
            Set(Set(sandbox, "activityName", activity), "activityType", ActivityType.Sandbox);
            return Set(sandbox, "m_DefaultConfig", StoredConfig(activity));
        }

        /// <summary>The demo's top-left quiz button: its fill and arrow, shown in place of the home button.</summary>
        private static BT_EndDemo EndDemoButton(Transform canvas)
        {
            Button button = Button("ButtonEndDemo", canvas);
            var end = button.gameObject.AddComponent<BT_EndDemo>();
            Set(end, "ButtonGoTo", button);
            Set(end, "SliderFill", Image("Fill", button.transform));
            return Set(end, "Arrow", Image("Arrow", button.transform));
        }
    }
}
