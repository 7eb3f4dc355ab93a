using System.Linq;
using DG.Tweening;
using TalreLin.School.Core.Tools.EntitySystem.Spawner;
using TalreLin.School.Core.Tools.PlaceValueCube.Utilities;
using UnityEngine;

namespace TalreLin.School.Core.Tools.PlaceValueCube.Entity
{
    /// <summary>
    /// The cube pipes' spawner: takes cubes of the prefab's place from the entity manager and moves them from the pipe
    /// into the spawn area, under a cap on the value of the cubes in the scene.
    /// </summary>
    public class PlaceValueEntitySpawner : SimpleBoundsSpawner<PlaceValueCube, PlaceValueEntityPool, PlaceValueEntityPoolManager>
    {
        [SerializeField]
        private PlaceValueEntityManager entityManager;

        private int GetTotalValueInScene()
        {
            return entityManager.GetEntities().Sum(cube => PlaceValueUtility.GetPow10(cube.Place));
        }

        /// <summary>
        /// Returns how much of the requested value fits under settings.max; 0 once the cap is reached.
        /// </summary>
        public override int GetSpawnableAmount(int amount)
        {
            return Mathf.Max(0, Mathf.Min(settings.max - GetTotalValueInScene(), amount));
        }

        public override PlaceValueCube Spawn(PlaceValueCube prefab, int amount = 1, Vector3 position = default)
        {
            PlaceValueCube first = null;
            foreach (PlaceValueCube cube in entityManager.CreateEntities(prefab.Place, amount))
            {
                cube.transform.position = position;
                first = first ?? cube;
            }
            return first;
        }

        public override PlaceValueCube SpawnIntoBounds(PlaceValueCube prefab, Vector3 from, Bounds intoBounds, int amount = 1)
        {
            // Rejects a spawn that would push the value past the cap; the controller catches this to shake the pipe.
            if (GetTotalValueInScene() + amount * PlaceValueUtility.GetPow10(prefab.Place) > settings.max)
                throw new System.ArgumentException("You reached the maximum value");

            outerBounds = intoBounds;
            // Shrinks the area by the cube's size so the whole cube lands inside the outer bounds.
            Vector3 scale = cubeSettings.GetSetting(prefab.Place).scale;
            intoBounds.size = new Vector3(intoBounds.size.x - scale.x, intoBounds.size.y - scale.y, intoBounds.size.z);
            innerBounds = intoBounds;
            from.z = 0;

            PlaceValueCube cube = Spawn(prefab, amount, from);
            Vector3 intoPos = new Vector3(Random.Range(intoBounds.min.x, intoBounds.max.x), Random.Range(intoBounds.min.y, intoBounds.max.y), intoBounds.center.z);
            cube.transform.DOMove(intoPos, scaleSmoothTime + scaleSmoothTime * (Mathf.Abs(intoPos.x - from.x) + Mathf.Abs(intoPos.y - from.y)));
            return cube;
        }
    }
}
