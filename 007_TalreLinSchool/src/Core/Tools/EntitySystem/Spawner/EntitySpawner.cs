/*
 * Creates valuables through the entity manager while keeping the scene's total value under the
 * configured maximum, and animates new ones from a start point to a random spot inside given
 * bounds. SpawnIntoBounds checks the limit, shrinks the bounds, calls Spawn, and then starts scale
 * and move tweens. The two bounds it stores are only used to draw gizmos.
 */
using DG.Tweening;
using TalreLin.School.Core.Tools.PlaceValueCube.Entity;
using TalreLin.School.Core.Valuables.Scripts;
using UnityEngine;

namespace TalreLin.School.Core.Tools.EntitySystem.Spawner
{
    public class EntitySpawner : EntitySpawnerBase<ValuableBase>
    {
        [SerializeField]
        private ValuableEntityManager entityManager;
        
        /// <summary>
        /// Returns 0 once the total reaches the max, else the smaller of the remaining room and the
        /// request; e.g. max 100, total 70, amount 50 gives 30. The non-positive branch of the
        /// ternary can't be taken after the early return.
        /// </summary>
        public override int GetSpawnableAmount(int amount)
        {
            int available = 0;
            if (entityManager.GetTotalValueInScene() >= settings.max)
                return available;
            int value = settings.max - entityManager.GetTotalValueInScene();
            available = value > 0 ? Mathf.Min(value, amount) : value;
            return available;
        }
        
        /// <summary>
        /// The position argument is ignored; the object keeps wherever the instantiated prefab puts
        /// it until the caller moves it.
        /// </summary>
        public override ValuableBase Spawn(ValuableBase prefab, int amount = 1, Vector3 position = default)
        {
            ValuableBase obj = entityManager.CreateEntity(amount, prefab);
            return obj;
        }
        
        public override ValuableBase SpawnIntoBounds(ValuableBase prefab, Vector3 from, Bounds intoBounds, int amount = 1)
        {
            // Unlike Spawn, this path rejects any request that would push the total over max, and
            // it throws rather than clamping.
            if (entityManager.GetTotalValueInScene() + amount > settings.max)
                throw new System.ArgumentException($"You reached the maximum value");
            
            outerBounds = intoBounds;
            PlaceValueEntityManager.Settings.Cube cubeSetting = cubeSettings.GetSetting(0);
            Vector3 size = intoBounds.size;
            // Shrinking by the first cube's scale keeps the random target far enough from the
            // edges for the object to fit; min and max are read after this shrink.
            size.x -= cubeSetting.scale.x;
            size.y -= cubeSetting.scale.y;
            intoBounds.size = size;
            
            Vector3 min = intoBounds.min;
            Vector3 max = intoBounds.max;
            from.z = 0;

            innerBounds = intoBounds;

            ValuableBase obj = Spawn(prefab, amount);
            obj.transform.position = from;
            
            Vector3 intoPos = from;
            intoPos.x = Random.Range(min.x, max.x);
            intoPos.y = Random.Range(min.y, max.y);
            intoPos.z = intoBounds.center.z;

            float x = Mathf.Abs(intoPos.x - from.x);
            float y = Mathf.Abs(intoPos.y - from.y);
            
            // Both durations grow with the Manhattan distance to the target, so far targets
            // animate longer; the move always lasts at least scaleSmoothTime.
            obj.transform.DOScale(Vector3.one, scaleDuration * (x + y));
            obj.transform.DOMove(intoPos, scaleSmoothTime + scaleSmoothTime * (y + x));

            return obj;
        }
        
        private void OnDrawGizmos()
        {
            Gizmos.DrawWireCube(innerBounds.center, innerBounds.size);
            Gizmos.DrawWireCube(outerBounds.center, outerBounds.size);
        }

    }
}
