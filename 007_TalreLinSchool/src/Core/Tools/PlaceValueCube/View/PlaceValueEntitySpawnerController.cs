/*
 * Spawns place-value cubes next to the pipe buttons, choosing each cube's prefab from the injected
 * pool settings by place. SpawnMultiple splits a number into its digits from the pressed button's
 * place down to place 0. It then calls SpawnFromButton once per unit of each digit.
 * SpawnFromButton sets the spawn bounds from the button before each spawn.
 */
using TalreLin.School.Core.Tools.EntitySystem.ViewController;
using TalreLin.School.Core.Tools.Pipes2D;
using System.Linq;
using TalreLin.School.Core.Tools.PlaceValueCube.Entity;
using TalreLin.School.Core.Tools.PlaceValueCube.Utilities;
using UnityEngine;
using Zenject;
using SimpleBoundsSpawner = TalreLin.School.Core.Tools.EntitySystem.Spawner.SimpleBoundsSpawner<
    TalreLin.School.Core.Tools.PlaceValueCube.Entity.PlaceValueCube, 
    TalreLin.School.Core.Tools.PlaceValueCube.Entity.PlaceValueEntityPool, 
    TalreLin.School.Core.Tools.PlaceValueCube.Entity.PlaceValueEntityPoolManager>;

namespace TalreLin.School.Core.Tools.PlaceValueCube.View
{
    public class PlaceValueEntitySpawnerController : EntitySpawnerControllerBase<Entity.PlaceValueCube>
    {
        [Inject]
        private PlaceValueEntityPoolManager.Settings poolSettings;
        
        [SerializeField] 
        private Model.PlaceValueNumberModel model;

        protected override void SpawnMultiple(int value, IPipeButton currentBtn)
        {
            // The loop starts at the pressed button's place, so it takes no digit above that
            // place.
            int pow = currentBtn.Place;
            for (int i = pow; i >= 0; i--)
            {
                // At the top place, all of the value divided by that place's power is kept, so
                // anything above it is folded in. Lower places take one digit by modulo and
                // division. If GetPow10 returns powers of ten, then value 345 from place 2 gives
                // 3, 4 and 5 spawns at places 2, 1 and 0.
                int count = i == pow ? value / PlaceValueUtility.GetPow10(i) : value % PlaceValueUtility.GetPow10(i + 1) / PlaceValueUtility.GetPow10(i);
                IPipeButton btn = pipeButtons.FirstOrDefault(b => b.Place == i);
                for (var j = 0; j < count; j++)
                {
                    SpawnFromButton(btn);
                }
            }
        }

        protected override void SpawnFromButton(IPipeButton button)
        {
            var position = button.Transform.position;
            SetBounds(button);
            // The spawn point is flattened to z = 0, and one cube is spawned per call.
            currentSpawner.SpawnIntoBounds(poolSettings.GetPoolSetting(button.Place).prefab, new UnityEngine.Vector3(position.x, position.y,0), bounds, 1);
        }
        
        /// <summary>
        /// Spawn a PlaceValueCube at a given position in the scene
        /// </summary>
        /// <param name="position">A position in world space</param>
        /// <param name="amount">How many PlaceValueCube units to spawn</param>
        /// <returns>Returns the spawned PlaceValueCube reference</returns>
        public override Entity.PlaceValueCube SpawnAtPos(UnityEngine.Vector3 position, int amount = 1)
        {
            // The amount argument is passed as the place key to pick the prefab, and the spawner
            // is asked for a count of one.
            Entity.PlaceValueCube spawnedEntity = currentSpawner.Spawn(poolSettings.GetPoolSetting(amount).prefab, 1);
            spawnedEntity.transform.position = position;
            return spawnedEntity;
        }
    }
}
