/*
 * Runs a grouping-machine quiz on top of the generic achievement quiz. Each question config gives
 * the starting machine and arena contents, a representation (apples, nooms or place-value cubes)
 * and a question type. SetupQuestion sets zoom, answer mode and tools, then a coroutine shows the
 * matching pipes and rebuilds the scene: all entities and platforms are trashed, and after the
 * frame ends the initial state is spawned. GetAchievement builds the grading target, which is the
 * parsed machine status for Make questions and the floored value of the quiz expression otherwise.
 * ResetQuestion repeats the rebuild.
 */
using System.Collections;
using System.Collections.Generic;
using TalreLin.School.Activities.GroupingMachine_Sandbox.Scripts.Controllers;
using TalreLin.School.Activities.GroupingMachine_Sandbox.Scripts.Entity;
using TalreLin.School.Activities.GroupingMachine_Sandbox.Scripts.Models;
using TalreLin.School.Activities.GroupingMachine_Sandbox.Scripts.View;
using TalreLin.School.Core.Achievements.Components;
using TalreLin.School.Core.Activities.Quiz;
using TalreLin.School.Core.Tools.EntitySystem.EntityType;
using TalreLin.School.Core.Tools.EntitySystem.Manager;
using TalreLin.School.Core.Tools.EntitySystem.ViewController;
using TalreLin.School.Core.Tools.Nums.Scripts;
using TalreLin.School.Core.Tools.PlaceValueCube.Entity;
using TalreLin.School.Core.Tools.PlaceValueCube.Model;
using TalreLin.School.Core.Tools.PlaceValueCube.Utilities;
using TalreLin.School.Core.Tools.PlaceValueCube.View;
using TalreLin.School.Core.Tools.Poubelle;
using TalreLin.School.Core.Utilities;
using TalreLin.School.Core.Valuables.Scripts;
using TalreLin.School.Core.Valuables.Utilities;
using TMPro;
using UnityEngine;
using VALROVIA.Achievements;
using Zenject;

namespace TalreLin.School.Activities.GroupingMachine_Quiz
{
    /// <summary>
    /// Per-question settings. MachineContent and ArenaContent seed the initial sandbox status,
    /// QuizValue is the target machine or answer expression, and MaxPlaceCube limits which
    /// place-value pipes appear.
    /// </summary>
    public class GroupingMachineQuizConfig : AchievementQuiz<GroupingMachineQuizConfig, GroupingMachineSandboxStatus, uint>.Question
    {
        public Representation Representation { get; set; }
        public string MachineContent { get; set; }
        public int ArenaContent { get; set; }
        public string QuizValue { get; set; }
        public bool AutoMode { get; set; }
        public bool ManipulativeOnError { get; set; }
        public QuizQuestionType QuestionType { get; set; }
        public int ZoomLevel { get; set; }
        public int MaxPlaceCube { get; set; }
        public string ZoomParameters { get; set; }

        /// <summary>
        /// Defaults: empty machine content and quiz value, ArenaContent -1, zoom level 1, no zoom
        /// parameters, auto mode and manipulative-on-error off, MaxPlaceCube 1000.
        /// </summary>
        public GroupingMachineQuizConfig()
        {
            Back = 1;
            MachineContent = "";
            ArenaContent = -1;
            ZoomLevel = 1;
            QuizValue = "";
            AutoMode = false;
            ManipulativeOnError = false;
            MaxPlaceCube = 1000;
            ZoomParameters = string.Empty;
        }
    }

    public class GroupingMachine_Quiz : AchievementQuiz<GroupingMachineQuizConfig, GroupingMachineSandboxStatus, uint>
    {
        [SerializeField] private GroupingPlatformAutoModeStateViewController autoModeStateViewController;
        [SerializeField] private TrashController trashController;
        [SerializeField] private Trash trash;
        [SerializeField] private GroupingPlatformSlicer groupingPlatformSlicer;
        [SerializeField] private NumsSlicer numsSlicer;
        [SerializeField] private PlaceValueGrouperStateToggler placeValueGrouperStateToggler;
        [SerializeField] private GroupingPlatformManager groupingPlatformManager;
        [SerializeField] private GroupingPlatformScaleController scaleController;
        [SerializeField] private EntityType valuableNoomType;
        [SerializeField] private EntityType valuableAppleType;
        [Inject] private IEntitySpawnerControllerManager spawnerControllerManager;

        private IEntitySpawnerController<PlaceValueCube> placeValueSpawnerController;
        private IEntitySpawnerController<ValuableBase> noomsSpawnerController;
        private IEntitySpawnerController<ValuableBase> appleSpawnerController;

        /// <summary>
        /// Fetches the current spawner controllers: one for place-value cubes with no entity type,
        /// and one each for the noom and apple valuable types. ConfigurePipeCoroutine waits on the
        /// first of these.
        /// </summary>
        protected override void StartInternal()
        {
            base.StartInternal ();
            placeValueSpawnerController = spawnerControllerManager.GetCurrentController<PlaceValueCube>(null);
            noomsSpawnerController = spawnerControllerManager.GetCurrentController<ValuableBase>(valuableNoomType);
            appleSpawnerController = spawnerControllerManager.GetCurrentController<ValuableBase>(valuableAppleType);            
        }

        private IEnumerator CreateInitialPlatformsAndEntities()
        {
            DestroyAllEntitiesAndPlatforms();
            // Spawning waits for the end of the frame after the trash controller has cleared
            // entities and platforms, so the clear-out and the rebuild happen in separate steps.
            yield return new WaitForEndOfFrame();
            SpawnInitialQuestionState();
        }

        /// <summary>
        /// Rebuilds the question's starting layout from the same status that
        /// GetQuestionInitialState returns. Only the first machine is used: it gets one platform
        /// per entry in platformValues, and each platform is filled with its value.
        /// </summary>
        private void SpawnInitialQuestionState()
        {
            var initialSandboxStatus = new GroupingMachineSandboxStatus(question.MachineContent, question.ArenaContent);

            if (initialSandboxStatus.Machines.Count > 0)
            {
                var numberOfPlatforms = initialSandboxStatus.Machines[0].platformValues.Count;
                var rootPlatform = groupingPlatformManager.SpawnPlatform();
                scaleController.ScalePlatform(rootPlatform);

                // Index starts at 1 because the root platform already counts as the first one.
                for (var i = 1; i < numberOfPlatforms; i++)
                {
                    var childPlatform = groupingPlatformManager.SpawnPlatform();
                    rootPlatform.RootAttachSinglePlatform(childPlatform);
                }

                scaleController.SetInitialPlatformPosition(rootPlatform, numberOfPlatforms);

                for (var i = 0; i < numberOfPlatforms; i++)
                {
                    SpawnInitialEntitiesForPlatform(
                        rootPlatform.AttachedPlatforms[i],
                        initialSandboxStatus.Machines[0].platformValues[i],
                        question.Representation);
                }

                // Make hides platform values, totals, the blinds toggle and the rightmost add
                // buttons. HowMuchExpression hides the same values but keeps the add buttons.
                // Other types leave everything visible.
                switch (question.QuestionType)
                {
                    case QuizQuestionType.Make:
                        rootPlatform.Model.EnableBlindsToggle = false;
                        rootPlatform.Model.RootSetValueVisibilityAllPlatforms(false);
                        rootPlatform.Model.RootSetTotalValueVisibilityAllPlatforms(false);
                        rootPlatform.RootHideRightmostAddButtons();
                        break;
                    case QuizQuestionType.HowMuchExpression:
                        rootPlatform.Model.EnableBlindsToggle = false;
                        rootPlatform.Model.RootSetValueVisibilityAllPlatforms(false);
                        rootPlatform.Model.RootSetTotalValueVisibilityAllPlatforms(false);
                        break;
                }
            }

            // Free entities are placed in the arena around (0, 3, 1), i.e. the forward offset plus
            // three units up.
            if (initialSandboxStatus.FreeEntitiesTotalValue > 0)
            {
                SpawnInitialEntities(
                    initialSandboxStatus.FreeEntitiesTotalValue,
                    new Vector3(0f, 0f, 1f) + Vector3.up * 3f,
                    question.Representation);
            }
        }

        private void DestroyAllEntitiesAndPlatforms()
        {
            trashController.DestroyAllEntities();
            trashController.DestroyAllPlatforms();
        }

        /// <summary>
        /// Zoom parameters are used only when present; the third argument is true exactly when the
        /// string is null or empty. AnswerMode is written to the question before base.SetupQuestion
        /// runs, so the base sees the mode chosen here.
        /// </summary>
        protected override void SetupQuestion(GroupingMachineQuizConfig question)
        {
            scaleController.Initialize(
                question.ZoomLevel, 
                question.ZoomParameters, 
                string.IsNullOrEmpty(question.ZoomParameters));
            scaleController.ConfigureCamera();

            if (question.QuestionType == QuizQuestionType.Make)
            {
                question.AnswerMode = AnswerMode.Manipulative.ToString();
                ToggleEntityManipulationTools(true);
            }
            else
            {
                question.AnswerMode = AnswerMode.Keyboard.ToString();
                // Keyboard questions still get trash and slicers for HowMuchExpression, but not
                // for other non-Make types.
                ToggleEntityManipulationTools(question.QuestionType == QuizQuestionType.HowMuchExpression);
            }

            placeValueGrouperStateToggler.gameObject.SetActive(question.Representation == Representation.PlaceValueCubes);

            autoModeStateViewController.Init(question.AutoMode);
            base.SetupQuestion(question);
            // The pipes and the scene rebuild are started only after the base setup has finished.
            StartCoroutine(ConfigurePipeCoroutine());
        }

        /// <summary>
        /// If StartInternal has not yet fetched the place-value spawner, this waits 0.1 seconds
        /// once before using the controllers.
        /// </summary>
        private IEnumerator ConfigurePipeCoroutine()
        {
            if (placeValueSpawnerController == null)
            {
                yield return new WaitForSeconds(0.1f);
            }
            ConfigureVisiblePipes();
            StartCoroutine(CreateInitialPlatformsAndEntities());
        }

        private void ConfigureVisiblePipes()
        {
            // Only Make and HowMuchExpression questions show any pipe. For nooms and apples, only
            // the first pipe button of the chosen representation is toggled.
            bool isPlaceValuesAvailable = question.QuestionType == QuizQuestionType.Make || question.QuestionType == QuizQuestionType.HowMuchExpression;
            noomsSpawnerController.PipeButtons[0].SetActive(isPlaceValuesAvailable && question.Representation == Representation.Nooms);
            appleSpawnerController.PipeButtons[0].SetActive(isPlaceValuesAvailable && question.Representation == Representation.Apples);
            foreach (var pipeButton in placeValueSpawnerController.PipeButtons)
            {
                // With MaxPlaceCube 0 every place-value pipe is shown. A positive value keeps
                // pipes whose Place is below GetLog10(MaxPlaceCube) + 1; for example, if
                // GetLog10(1000) is 3, places below 4 remain. A negative value hides them all.
                var shouldActivatePlaceValue = isPlaceValuesAvailable
                                               && question.Representation == Representation.PlaceValueCubes
                                               && (question.MaxPlaceCube == 0 || (question.MaxPlaceCube > 0 && pipeButton.Place < PlaceValueUtility.GetLog10(question.MaxPlaceCube) + 1));
                pipeButton.SetActive(shouldActivatePlaceValue);     
            }
        }

        private void ToggleEntityManipulationTools(bool enabled)
        {
            trash.gameObject.SetActive(enabled);
            groupingPlatformSlicer.enabled = enabled;
            numsSlicer.enabled = enabled;
        }

        /// <summary>
        /// Worked offsets: index 1 gives x -0.85, 2 gives +0.85, 3 gives -2.55, 4 gives +2.55, and
        /// 10 gives +7.65. Index 11 gives x -0.85 on a new row at y 1.5, because y rises 1.5 for
        /// every ten indices past the first.
        /// </summary>
        private Vector3 GetGridFormationSpawnOffsetForIndex(int index)
        {
            Vector3 spawnOffset = Vector3.zero;

            // Basically establish a right-handed zig zag sequence in which new candidates are spawned:
            // when the index is odd, then we set a negative offset from the initial x position,
            // and when the index is even, a positive offset.. and with each iteration the offset is amplified for
            // a nice formation;
            if (index % 2 == 0)
            {
                spawnOffset.x += ((index - 1) % 10f) * 0.85f;
            }
            else
            {
                spawnOffset.x -= (index % 10f) * 0.85f;
            }

            spawnOffset.y += Mathf.Floor((index - 1) / 10f) * 1.5f;

            return spawnOffset;
        }

        /// <summary>
        /// Returns the spawned objects so callers can attach them to a platform. Any other
        /// representation spawns nothing and returns an empty list.
        /// </summary>
        private List<GameObject> SpawnInitialEntities(int amount, Vector3 spawnPosition, Representation representation)
        {
            List<GameObject> spawnedEntities = new List<GameObject>();
            var currentIndex = 0;
            switch (representation)
            {
                case Representation.Apples:
                    // One apple of value 1 per unit. The index is incremented before use, so the
                    // grid starts at index 1 (x -0.85).
                    for (var i = 0; i < amount; i++)
                    {
                        currentIndex++;
                        var valuable = appleSpawnerController.SpawnAtPos(spawnPosition + GetGridFormationSpawnOffsetForIndex(currentIndex), 1);
                        spawnedEntities.Add(valuable.gameObject);
                    }
                    break;
                case Representation.Nooms:
                    // Nooms are spawned as a single entity carrying the whole amount, at the spawn
                    // position without a grid offset.
                    var noom = noomsSpawnerController.SpawnAtPos(spawnPosition, amount);
                    spawnedEntities.Add(noom.gameObject);
                    break;
                case Representation.PlaceValueCubes:
                    // One cube is spawned per unit of each place value's value, at that place. The
                    // shared index keeps cubes of different places continuing along one grid.
                    var placevalue = new PlaceValueNumber(amount);
                    foreach (var pv in placevalue.PlaceValues)
                    {
                        for (var i = 0; i < pv.value; i++)
                        {
                            currentIndex++;
                            var valuable = placeValueSpawnerController.SpawnAtPos(
                                spawnPosition + GetGridFormationSpawnOffsetForIndex(currentIndex),
                                pv.place);
                            spawnedEntities.Add(valuable.gameObject);
                        }
                    }
                    break;
            }
            return spawnedEntities;
        }

        private void SpawnInitialEntitiesForPlatform(GroupingPlatform platform, int amount, Representation representation)
        {
            // Entities are spawned one unit above the platform's hover lower limit. Each spawned
            // object must carry a GroupableEntity to be attached.
            List<GameObject> spawnedValuables = SpawnInitialEntities(amount, platform.HoverLowerLimit.position + Vector3.up, representation);
            foreach (var spawned in spawnedValuables)
            {
                spawned.GetComponent<GroupableEntity>().AddToPlatform(platform);
            }
        }

        protected override void ExtractQuestionTexts(GroupingMachineQuizConfig question, AnswerMode mode, IAchievement questionAchievement, out string title, out string content)
        {
            title = string.Empty;
            content = string.Empty;
            ExtractQuestionTextsFromAchievement(question, questionAchievement, out title, out content);
        }

        /// <summary>
        /// HowMuchExpression shows no title and uses the achievement description as the content;
        /// other types use the base extraction.
        /// </summary>
        protected override void ExtractQuestionTextsFromAchievement(GroupingMachineQuizConfig question, IAchievement questionAchievement, out string title, out string content)
        {
            if (question.QuestionType == QuizQuestionType.HowMuchExpression)
            {
                title = string.Empty;
                content = questionAchievement.Description;
            }
            else
            {
                base.ExtractQuestionTextsFromAchievement(question, questionAchievement, out title, out content);
            }
        }

        /// <summary>
        /// Builds a fresh achievement per question, named after QuestionIndex and compared by
        /// equality against the quiz expression.
        /// </summary>
        protected override IAchievement GetAchievement(GroupingMachineQuizConfig question)
        {
            Achievement questionAchievement = new Achievement()
            {
                name = "QuizGroupingSandboxAchievement_" + QuestionIndex,
                ThumbnailType = AchievementThumbnailType.ExclusiveString,
                DontUnload = true
            };

            var achievementQuizGroupingMachine = questionAchievement.AddComponent<AchievementGroupingMachine>();
            achievementQuizGroupingMachine.EquivalenceMode = AchievementEquivalenceMode.Equals;
            achievementQuizGroupingMachine.Expression = question.QuizValue;
            achievementQuizGroupingMachine.QuestionType = question.QuestionType;

            // Make questions are graded against the machine layout parsed from QuizValue, and
            // correctValue is left untouched.
            if (achievementQuizGroupingMachine.QuestionType == QuizQuestionType.Make)
            {
                achievementQuizGroupingMachine.Target =
                    new GroupingMachineSandboxStatus(question.QuizValue);
                return questionAchievement;
            }

            // Colons are rewritten as slashes before solving, and the result is floored. For
            // example, if SolveEquation gives 3.5 for "7/2", the target and correctValue are 3.
            var upDownScope = question.QuizValue.Replace(":", "/");
            int value = Mathf.FloorToInt(EquationQuizUtility.SolveEquation(upDownScope));

            achievementQuizGroupingMachine.Target =
                new GroupingMachineSandboxStatus(value);

            correctValue = (uint) value;
            return questionAchievement;
        }

        protected override void SetupQuestionContextView(AnswerMode mode)
        {
            // The reset button is enabled only in manipulative mode.
            var shouldResetButtonBeDisabled = mode == AnswerMode.Keyboard;
            QuizTextBox.EnableResetButton(!shouldResetButtonBeDisabled);
        }

        /// <summary>
        /// Converts a typed answer into a sandbox status built from that single value, for
        /// comparison with the target.
        /// </summary>
        protected override GroupingMachineSandboxStatus GetManipulativeStateFromInput(uint value)
        {
            return new GroupingMachineSandboxStatus((int)value);
        }

        protected override GroupingMachineSandboxStatus GetQuestionInitialState(GroupingMachineQuizConfig question)
        {
            return new GroupingMachineSandboxStatus(question.MachineContent, question.ArenaContent);
        }

        /// <summary>
        /// After the base reset, the whole scene is trashed and the initial state is spawned again.
        /// </summary>
        protected override void ResetQuestion()
        {
            base.ResetQuestion();
            StartCoroutine(CreateInitialPlatformsAndEntities());
        }
    }
}
