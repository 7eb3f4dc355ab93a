/*
 * Builds the grouping-machine quiz scene in code and registers its builder under the quiz's scene
 * name. The scene context comes first, with the "Profile" parent contract and the achievement and
 * place-value cube installers. The camera, canvas and quiz component follow, and the quiz is
 * handed to QuizFrame along with the context. Next come the question box, end feedback, error
 * notifier and keypad, then the Machine object whose platform components the quiz receives. Last
 * is the Spawn root with the apple, noom and cube spawner controllers and their pipe buttons. Set
 * writes a named member and returns its object, so most of the wiring is chained Set calls.
 */
using System.Collections.Generic;
using TalreLin.AccountServices.UserDialog;
using TalreLin.AccountServices.Utilities;
using TalreLin.School.Activities.GroupingMachine_Quiz;
using TalreLin.School.Activities.GroupingMachine_Sandbox.Scripts.Controllers;
using TalreLin.School.Activities.GroupingMachine_Sandbox.Scripts.Entity;
using TalreLin.School.Core.Activities.Quiz.Views;
using TalreLin.School.Core.Menus.ControlPanel;
using TalreLin.School.Core.Menus.ErrorFeedback;
using TalreLin.School.Core.Menus.SuccessfulFeedback;
using TalreLin.School.Core.Tools.EntitySystem;
using TalreLin.School.Core.Tools.EntitySystem.EntityType;
using TalreLin.School.Core.Tools.EntitySystem.Spawner;
using TalreLin.School.Core.Tools.EntitySystem.ViewController;
using TalreLin.School.Core.Tools.Nums.Scripts;
using TalreLin.School.Core.Tools.Pipes2D;
using TalreLin.School.Core.Tools.PlaceValueCube.Entity;
using TalreLin.School.Core.Tools.PlaceValueCube.Installers;
using TalreLin.School.Core.Tools.PlaceValueCube.View;
using TalreLin.School.Core.Valuables.Scripts;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TalreLin.TextToSpeech;
using VALROVIA.Achievements;
using VALROVIA.MathExpression;
using Zenject;

namespace Player
{
    /// <summary>The GroupingMachine quiz's scene.</summary>
    public static partial class Scenes
    {
        private static void RegisterGroupingMachineQuiz()
        {
            SceneTable.Register("ScGroupingMachine_Quiz", GroupingMachineQuiz);
        }

        /// <summary>The GroupingMachine quiz: the quiz frame; the question's text box (Canvas/QuizTextBox: its question line read
        /// aloud by Question/ButtonSpeak, the expression shown in maths symbols and read aloud by ButtonSpeak, ButtonValidate and
        /// the held ButtonReset); the machine the quiz lays out per question (Machine/RootPlatform,
        /// platform1...: see GroupingMachineSandbox) with its state manager, slicer, trash controller and zoom; the apple,
        /// noom and cube spawner controllers (Spawn/...), each with its pipe (Canvas/Pipes/Apples, Nooms, Units), the
        /// apples and nooms of the question spawned as Apple(Clone), Noom(Clone) copies; the success feedback, the error
        /// notifier, the keypad of the HowMuch questions, and the achievement manager holding each question's
        /// check.</summary>
        private static void GroupingMachineQuiz(Scene scene)
        {
            var context = new GameObject("SceneContext");
            // With a parent contract name, Zenject takes an already loaded scene context that
            // declares "Profile" as this context's parent, so bindings made there can be injected
            // here.
            context.AddComponent<SceneContext>().ParentContractNames = new List<string> { "Profile" };
            context.AddComponent<AchievementManagerMonoInstaller>();
            // The cube installer gets one cube setting, for place 0 at unit scale, and pool
            // settings whose pool list is empty.
            var cubeSettings = new PlaceValueEntityManager.Settings();
            Set(cubeSettings, "settings", new List<PlaceValueEntityManager.Settings.Cube> { new PlaceValueEntityManager.Settings.Cube { place = 0, scale = Vector3.one } });
            var pools = Set(new PlaceValueEntityPoolManager.Settings(), "pools", new List<PlaceValueEntityPoolManager.Settings.Pool>());
            Set(Set(context.AddComponent<PlaceValueCubeInstaller>(), "cubeSettings", cubeSettings), "poolSettings", pools);
            Camera();
            Transform canvas = Canvas();
            var quiz = new GameObject("GroupingMachine_Quiz").AddComponent<GroupingMachine_Quiz>();
            QuizFrame(context, canvas, quiz, "Gym_GroupingMachine_Quiz");

            // The text box is a canvas child that holds its labels and buttons; its own transform
            // serves as both the question ribbon and the transform shaken on an error.
            var textBox = new GameObject("QuizTextBox", typeof(RectTransform)).AddComponent<ActivityQuizTextBoxView>();
            textBox.transform.SetParent(canvas);
            Text question = Label("Question", textBox.transform);
            Set(textBox, "textQuestion", question);
            // Two ReadableText readers are made, each with its own ButtonSpeak: the one on the
            // question label reads the question, and the one on the box itself reads the numerical
            // expression.
            Set(Set(question.gameObject.AddComponent<ReadableText>(), "ttsButton", Button("ButtonSpeak", question.transform)), "text", question);
            Text expression = Label("NumericalQuestion", textBox.transform);
            Set(textBox, "textNumericalQuestion", expression);
            Set(expression.gameObject.AddComponent<MathExpressionFormatUpdater>(), "isMathExpression", true);
            Set(Set(textBox.gameObject.AddComponent<ReadableText>(), "ttsButton", Button("ButtonSpeak", textBox.transform)), "text", expression);
            Button validate = Button("ButtonValidate", textBox.transform);
            Set(Set(textBox, "validateButton", validate), "validateIcon", validate.GetComponent<Image>());
            // Reset is a TimedButton on the ButtonReset object, and the box receives that
            // component rather than the plain Button.
            var reset = Button("ButtonReset", textBox.transform).gameObject.AddComponent<TimedButton>();
            Set(textBox, "resetButton", reset);
            Set(Set(textBox, "questionRibbon", textBox.transform), "errorShakeTransform", textBox.transform);
            var feedback = new GameObject("EndFeedback").AddComponent<FeedbackPlayer>();
            var error = new GameObject("ErrorNotifier").AddComponent<ErrorNotifier>();
            // Resources.Load returns null when nothing lies at Sounds/Error, and the notifier then
            // holds no clip.
            Set(error, "errorClip", Resources.Load<AudioClip>("Sounds/Error"));
            // Camera.main is read here and below only at build time; with no enabled camera tagged
            // MainCamera, each of these receives null.
            NumericalInput(UnityEngine.Camera.main);

            var machine = new GameObject("Machine").transform;
            // The machine sits two units below the origin, and the platform manager uses it as the
            // container for platforms made from a template built under the prefabs root.
            machine.position = new Vector3(0, -2, 0);
            var manager = machine.gameObject.AddComponent<GroupingPlatformManager>();
            Set(Set(manager, "platformPrefab", GroupingPlatform(Prefabs().transform)), "container", machine);
            var slicer = machine.gameObject.AddComponent<GroupingPlatformSlicer>();
            var state = machine.gameObject.AddComponent<GroupingMachineStateManager>();
            var scale = Set(machine.gameObject.AddComponent<GroupingPlatformScaleController>(), "targetCamera", UnityEngine.Camera.main);
            Set(Set(Set(quiz, "groupingPlatformManager", manager), "groupingPlatformSlicer", slicer), "scaleController", scale);
            Set(quiz, "trashController", machine.gameObject.AddComponent<TrashController>());

            var pipeStyle = new GameObject("InputPipe").AddComponent<ControlPanelInputPipeController>();
            var dialogs = new GameObject("Dialogs").AddComponent<UserDialogManager>();
            dialogs.transform.SetParent(canvas);
            // This binding exposes six components under their own types, the ZenjectBinding
            // default, so they can be injected by class.
            context.AddComponent<ZenjectBinding>().Components = new Component[] { textBox, feedback, error, manager, slicer, pipeStyle };
            // The state manager and dialog manager each get a separate binding because BindType
            // applies to every component of a binding; AllInterfaces makes them resolvable by the
            // interfaces they implement.
            foreach (Component service in new Component[] { state, dialogs })
            {
                var binding = context.AddComponent<ZenjectBinding>();
                binding.Components = new Component[] { service };
                binding.BindType = ZenjectBinding.BindTypes.AllInterfaces;
            }

            GameObject prefabs = Prefabs();
            var spawn = new GameObject("Spawn");
            // One NumsSlicer is shared by the quiz and the valuable entity manager.
            var numsSlicer = spawn.AddComponent<NumsSlicer>();
            Set(quiz, "numsSlicer", numsSlicer);
            var valuables = Set(spawn.AddComponent<ValuableEntityManager>(), "numsSlicer", numsSlicer);
            var pipes = new GameObject("Pipes", typeof(RectTransform)).transform;
            pipes.SetParent(canvas);
            // Builds a pipe button under Pipes: a Button carrying a PipeButton that holds the
            // button and an Input field child, returned so the caller can set its entity type.
            PipeButton Pipe(string name)
            {
                Button pipe = Button(name, pipes);
                return Set(Set(pipe.gameObject.AddComponent<PipeButton>(), "button", pipe), "input", Field("Input", pipe.transform));
            }
            // Apples and nooms share one setup: a Valuable template with a GroupableValuable and a
            // sprite, a fresh EntityType named after it and stored in the quiz field the tuple
            // names, and a spawner named Apples or Nooms under Spawn, capped at 100 and using the
            // shared valuable manager.
            foreach (var (name, field, noom) in new[] { ("Apple", "valuableAppleType", false), ("Noom", "valuableNoomType", true) })
            {
                var valuable = new GameObject(name).AddComponent<Valuable>();
                valuable.transform.SetParent(prefabs.transform);
                valuable.gameObject.AddComponent<GroupableValuable>();
                Sprite("Sprite", valuable.transform);
                var type = ScriptableObject.CreateInstance<EntityType>();
                type.name = name;
                Set(quiz, field, type);
                var spawner = new GameObject(name + "s").AddComponent<EntitySpawner>();
                spawner.transform.SetParent(spawn.transform);
                Set(Set(spawner, "entityManager", valuables), "settings", new EntitySpawnerBase.Settings { max = 100 });
                // The noom flag picks NoomsSpawnerController for nooms and
                // ValuableEntitySpawnerController for apples; the wiring after it is the same for
                // both.
                var controller = noom ? spawner.gameObject.AddComponent<NoomsSpawnerController>() : spawner.gameObject.AddComponent<ValuableEntitySpawnerController>();
                Set(Set(Set(Set(controller, "camera", UnityEngine.Camera.main), "spawner", spawner), "outputPrefab", valuable), "valuableType", type);
                // The pipe button and the spawner controller are given the same EntityType
                // instance.
                Set(Pipe(name + "s"), "valuableType", type);
            }
            // The cube controller gets only the camera, and the Units pipe button is built with no
            // entity type set.
            var cubes = new GameObject("Cubes").AddComponent<PlaceValueEntitySpawnerController>();
            cubes.transform.SetParent(spawn.transform);
            Set(cubes, "camera", UnityEngine.Camera.main);
            Pipe("Units");
        }
    }
}
