/*
 * Runs the fraction sandbox activity and registers every shape it creates with the trash. Awake
 * wires the scissor tool's circle-part event and hands each serialized input handler to the
 * injected input system. ComputeConfig builds on the base config step: it shows or hides the
 * fraction-controller spawner, creates one circle spawner button per named config and subscribes
 * all spawners. Spawned objects, cut circle parts and circles merged back from parts all end up in
 * trash.RegisterGO.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalreLin.School.Activities.FractionShape_Sandbox.InputTools;
using TalreLin.School.Activities.FractionShape_Sandbox.SpawnerToolBar;
using TalreLin.School.Core.Activities.Sandbox;
using TalreLin.School.Core.Tools.Poubelle;
using UnityEngine;
using VALROVIA.FractionTool.Circle;
using VALROVIA.InputEventSystem;
using Zenject;

namespace TalreLin.School.Activities.FractionShape_Sandbox
{
    public class FractionShape_Sandbox : ActivitySandboxController<FractionShapeSandboxConfig>
    {
        [Inject]                             private DiContainer         factory;
        [Inject]                             private IInputEventSystem   inputEventHandlerManager;
        [SerializeField]                     private List<InputEventControllerMono> inputEventHandlers = new List<InputEventControllerMono>();
        [SerializeField]                     private Trash                     trash;
        [SerializeField]                     private InputEventControllerScissor inputHandlerCircleScissor;
        [SerializeField]                     private List<SpawnerButton>        spawners = new List<SpawnerButton>();
        [SerializeField]                     private SpawnerCircleButton        spawnerPrefab;
        [SerializeField]                     private GameObject                 spawnerRoot;
        [SerializeField]                     private GameObject                 fractionControllerSpawner; 
        private                 string                              circleConfigPath = "FractionSandbox/";


        protected override void Awake()
        {
            base.Awake();

            inputHandlerCircleScissor.onCirclePartsCreated += RegisterCirclePart;

            inputEventHandlers.ForEach(x => inputEventHandlerManager.SelectInputHandler(x));
        }

        public override void ComputeConfig(FractionShapeSandboxConfig config)
        {
            base.ComputeConfig(config);

            fractionControllerSpawner.SetActive( config.FractionController);


            // A null list counts as empty; "A|B||C" yields A, B and C, since empty entries between
            // separators are dropped.
            var circleConfigNames = (config.CircleConfigs ?? string.Empty).Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries).ToList();

            for (var i = 0; i < circleConfigNames.Count; i++)
            {
                // Configs load from Resources under the "FractionSandbox/" prefix; a name with no
                // matching asset is skipped without error.
                var circleConfig = Resources.Load<CircleFractionConfig>(circleConfigPath + circleConfigNames[i]);
                if (circleConfig != null)
                {
                    // Instantiated through the Zenject container so the button's own [Inject]
                    // fields get filled, then placed under spawnerRoot at unit scale and zero
                    // local position.
                    var spawner = factory.InstantiatePrefab(spawnerPrefab).GetComponentRecu<SpawnerCircleButton>();
                    spawner.SetConfig(circleConfig);
                    spawner.transform.SetParent(spawnerRoot.transform);
                    spawner.transform.localScale    = Vector3.one;
                    spawner.transform.localPosition = Vector3.zero;
                    spawners.Add(spawner);
                }
            }

            // This runs after the loop, so both inspector-set and newly created spawners are
            // covered; each call adds another handler to every spawner already in the list.
            spawners.ForEach(x => x.onSpawnGameObject += RegisterSpawnedObject);
        }

        private void RegisterCirclePart(List<CirclePartFraction> _circleParts)
        {
            // Every part goes to the trash; parts carrying a CirclePartFractionMerger also report
            // the circles they merge into, so those are registered too.
            _circleParts.ForEach(x =>
                                 {
                                     trash.RegisterGO(x.gameObject);
                                     var cpfMerger = x.gameObject.GetComponentRecu<CirclePartFractionMerger>();
                                     if (cpfMerger != null)
                                     {
                                         cpfMerger.onCircleSpawned += RegisterCircleMerged;
                                     }
                                 });
        }

        private void RegisterCircleMerged(CircleFractionable _circle)
        {
            RegisterSpawnedObject(_circle.gameObject);
        }

        private void RegisterSpawnedObject(GameObject _go)
        {
            trash.RegisterGO(_go);
        }
    }
}
