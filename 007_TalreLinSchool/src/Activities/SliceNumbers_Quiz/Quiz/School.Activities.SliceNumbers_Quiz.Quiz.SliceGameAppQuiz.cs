/*
 * Turns a slice-numbers quiz config into a wave of rods and reports the player's results to the
 * quiz controller base. ComputeConfig clears the wave container, builds rod data from the config,
 * instantiates the rod wave prefab under the container and hands it to the wave system.
 * SetRodWaveDataValues fills the data in stages: resolve the unit system, apply a fixed value
 * expression, pick rod sizes and layout, pick target values, then attach gradations and units. A
 * wave ending counts as a right answer and a wrong slice as a wrong answer.
 */
using TalreLin.School.Activities.BallSort.AppQuiz;
using TalreLin.School.Activities.SliceNumbers_Quiz.Layout;
using TalreLin.School.Activities.SliceNumbers_Quiz.RodSystem;
using TalreLin.School.Activities.SliceNumbers_Quiz.WaveSystem;
using TalreLin.School.Core.Activities.Quiz;
using TalreLin.School.Utilities;
using TalreLin.UnitSystem;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;
using Random = UnityEngine.Random;

namespace TalreLin.School.Activities.SliceNumbers_Quiz.Quiz
{
    public class SliceGameAppQuiz : ActivityQuizController<SliceNumbersQuizConfig>
    {
        [Header("Dependencies")]
        [Inject]
        private IWaveSystem waveSystem;
        [SerializeField]
        private LayoutSystem layoutSystem;
        [SerializeField]
        private RodWave rodWavePrefab;
        [SerializeField]
        private SliceGameLevelData levelData;
        [SerializeField]
        private Transform waveContainer;
        [SerializeField]
        private RodSliceSystem rodSliceSystem;
        /// <summary>
        /// Searched in array order; the first system whose units include the config's target unit
        /// is used.
        /// </summary>
        [SerializeField]
        private UnitSystem.UnitSystem[] unitSystems;

        /// <summary>
        /// Handlers are attached here and detached in OnDestroy, so events reach this quiz only
        /// while it exists.
        /// </summary>
        protected override void StartInternal()
        {
            base.StartInternal();
            waveSystem.WaveEnd += OnWaveEnd;
            rodSliceSystem.onWrongSlice += OnWrongSlice;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            waveSystem.WaveEnd -= OnWaveEnd;
            rodSliceSystem.onWrongSlice -= OnWrongSlice;
        }

        private void OnWrongSlice()
        {
            WrongAnswer();
        }

        private void OnWaveEnd(Wave wave)
        {
            m_NextStep = 1;
            RightAnswer();
        }

        public override void ComputeConfig(SliceNumbersQuizConfig config)
        {
            // Runs before Parse, which parents the new rod wave under this same container.
            waveContainer.DestroyChildren(0);
            waveSystem.SetCurrentWave(Parse(config));
        }

        /// <summary>
        /// Creates one empty RodData per RodCount and fills them before the prefab is instantiated.
        /// The returned RodWave is what the wave system receives as the current wave.
        /// </summary>
        private Wave Parse(SliceNumbersQuizConfig sliceConfig)
        {
            RodWaveData waveData = new RodWaveData();
            waveData.rods = new List<RodData>();

            for (int i = 0; i < sliceConfig.RodCount; i++)
            {
                waveData.rods.Add(new RodData());
            }

            SetRodWaveDataValues(sliceConfig, waveData);

            RodWave rodWave = rodWavePrefab.InstantiatePrefabForComponent<RodWave>();
            rodWave.SetRodWaveData(waveData);
            rodWave.SetLayoutSystem(layoutSystem);
            rodWave.transform.SetParent(waveContainer);

            return rodWave;
        }

        private void SetRodWaveDataValues(SliceNumbersQuizConfig config, RodWaveData rodWaveData)
        {
            int toAdd;
            int gradationCounter;

            float value = -1;
            bool useExpression = false;
            bool isFraction = false;

            UnitSystem.UnitSystem unitSystem = null;

            // Without a target unit, or when no listed system knows it, unitSystem stays null and
            // the rods get no units at the end.
            if (!string.IsNullOrEmpty(config.targetUnit))
            {
                string unitToFind = config.targetUnit;

                foreach (UnitSystem.UnitSystem system in unitSystems)
                {
                    if (system.GetUnits().Contains(unitToFind))
                    {
                        unitSystem = system;
                        break;
                    }
                }

                if (unitSystem != null)
                {
                    // A missing gradation unit, or one the found system does not list, falls back
                    // to the target unit; this writes back into the config object.
                    if (string.IsNullOrEmpty(config.gradationUnit) || 
                        !unitSystem.GetUnits().Contains(config.gradationUnit))
                    {
                        config.gradationUnit = config.targetUnit;
                    }
                }
            }

            // A value expression fixes every rod's value, so both layouts are forced to Uniform
            // and the switches below take that branch.
            if (!string.IsNullOrEmpty(config.ValueExpression))
            {
                useExpression = true;

                value = config.GetValueFromExpression();
                config.TargetLayout        = "Uniform";
                config.SizeLayout          = "Uniform";

                // Only a literal '/' in the stored expression counts here, while ':' is turned
                // into '/' only inside GetValueFromExpression. A fraction below 1 resets both the
                // target and gradation ranges to 0..1.
                if (config.ValueExpression.Contains("/") && value < 1)
                {
                    isFraction           = true;
                    config.MinTarget     = 0;
                    config.MaxTarget     = 1;
                    config.MinGradation  = 0;
                    config.MaxGradation  = 1;
                }

                // Example: with range 0..1, the expression 3/4 gives 0.75 and passes. 5/4 is not
                // treated as a fraction, so it must fit the configured target range or this
                // throws.
                if (Mathf.Clamp(value, config.MinTarget, config.MaxTarget) != value)
                {
                    throw new ArgumentException("Config expression has invalid parameters: " + config.MinTarget + " < " +
                                                config.ValueExpression + " < " + config.MaxTarget);
                }
            }

            RodPrefabNames prefab;

            switch (config.SizeLayout)
            {
                case "Uniform" :
                    // Uniform rods share one prefab, chosen by MaxGradation when traits are on and
                    // the value is not a fraction, otherwise by size 4.
                    prefab = config.GetPrefabName(config.Traits && !isFraction ? config.MaxGradation : 4);
                    rodWaveData.rods.ForEach(rod => rod.prefab    = prefab);
                    rodWaveData.rods.ForEach(rod => rod.min       = config.MinGradation);
                    rodWaveData.rods.ForEach(rod => rod.max       = config.MaxGradation);
                    rodWaveData.layout = Random.Range(0f, 1f) < 0.5f
                        ? RodWaveData.Layout.Horizontal
                        : RodWaveData.Layout.Vertical;
                    break;

                case "Stair" :
                    // Stair example: MaxGradation 10 and RodCount 3 give maxima 10, 20 and 30 with
                    // prefab sizes 1, 2 and 3. The list may then be reversed.
                    toAdd            = config.MaxGradation;
                    gradationCounter = 1;

                    for (int rodNumber = 0; rodNumber < config.RodCount; rodNumber++)
                    {
                        RodData rod = rodWaveData.rods[rodNumber];
                        rod.prefab  = config.GetPrefabName(gradationCounter);
                        rod.min     = config.MinGradation;
                        rod.max     = config.MaxGradation + rodNumber * toAdd;
                        gradationCounter++;
                    }

                    rodWaveData.layout =
                        Random.Range(0f, 1f) < 0.5f
                            ? RodWaveData.Layout.VerticalRight
                            : RodWaveData.Layout.VerticalLeft;

                    if (Random.Range(0f, 1f) < 0.5f)
                    {
                        rodWaveData.rods.Reverse();
                    }

                    break;

                case "Random":
                    List<int> listSizes        = new List<int>() { 1, 2, 3, 4, 5 };
                    for (int i = 0; i < config.RodCount; i++)
                    {
                        // The random value divided by the span gives a fraction in 0..1, which
                        // picks a size from 1..5. Example: 0.5 gives index 2, so size 3 and a max
                        // of 3 times MaxGradation; 1.0 gives 5, which is clamped to index 4.
                        float sizeRandomValue = Random.Range(0f, config.MaxGradation - config.MinGradation) /
                                (config.MaxGradation - config.MinGradation);

                        int sizePos         = (int) Mathf.Clamp(listSizes.Count * sizeRandomValue, 0, listSizes.Count - 1);
                        RodData rod         = rodWaveData.rods[i];
                        rod.prefab   = config.GetPrefabName(listSizes[sizePos]);
                        rod.min      = config.MinGradation;
                        rod.max      = config.MaxGradation * listSizes[sizePos];
                    }

                    rodWaveData.layout = Random.Range(0f, 1f) < 0.5f
                        ? RodWaveData.Layout.HorizontalRight
                        : RodWaveData.Layout.HorizontalLeft;
                    break;
            }

            switch (config.TargetLayout)
            {
                case "Uniform":
                    float uniformValue = 0;
                    if (useExpression)
                    {
                        uniformValue = value;
                    }
                    else
                    {
                        // The int overload of Random.Range excludes its upper bound, so the +1
                        // makes MaxTarget reachable.
                        uniformValue = Random.Range(config.MinTarget, config.MaxTarget + 1);
                    }

                    foreach (RodData rod in rodWaveData.rods)
                    {
                        rod.value = uniformValue;
                        
                        if (useExpression)
                        {
                            rod.valueExpression = config.ValueExpression;
                        }
                        else
                        {
                            // Random values are kept strictly inside the gradation range, one unit
                            // from each end; expression values are not clamped.
                            rod.value = Mathf.Clamp(rod.value, config.MinGradation + 1, config.MaxGradation - 1);
                        }
                    }

                    break;
                case "Stair":
                    float toAddValue = config.MinGradation;
                    int toSubtract = Int32.MaxValue;

                    foreach (RodData rod in rodWaveData.rods)
                    {
                        if (rod.max < toSubtract)
                        {
                            toSubtract = rod.max;
                        }
                    }

                    toAddValue = rodWaveData.rods[0].min;

                    // Each rod's value is drawn between one above the first rod's minimum and one
                    // below its own maximum, then clamped below MaxTarget and rounded to a whole
                    // number.
                    foreach (RodData rod in rodWaveData.rods)
                    {
                        rod.value = Random.Range(toAddValue + 1, rod.max - 1);
                        rod.value = Mathf.Clamp(rod.value, config.MinGradation + 1, config.MaxTarget - 1);
                        rod.value = Mathf.Round(rod.value);
                        rod.value = Mathf.FloorToInt(rod.value);
                    }

                    break;
                case "Random":
                    foreach (RodData rod in rodWaveData.rods)
                    {
                        // Random targets are drawn inside each rod's own range and then clamped to
                        // the target range.
                        rod.value = Random.Range(rod.min + 1, rod.max - 1);
                        rod.value = Mathf.Clamp(rod.value, config.MinTarget, config.MaxTarget);
                    }

                    break;
            }

            // Only Extremes and Half gradations keep the layout chosen above; every other
            // gradation type centres the rods horizontally.
            if (config.GradationType != "Extremes" && config.GradationType != "Half")
            {
                rodWaveData.layout = RodWaveData.Layout.HorizontalCentered;
            }

            foreach (RodData rod in rodWaveData.rods)
            {
                // Gradation ticks come from each rod's own min and max, so stair and random rods
                // get different tick lists.
                rod.gradation       = config.GetGradation(rod.min, rod.max);

                if (unitSystem != null)
                {
                    rod.unitSystem = unitSystem;
                    rod.targetUnit = config.targetUnit;
                    rod.gradationUnit = config.gradationUnit;
                }
            }
        }
    }
}
