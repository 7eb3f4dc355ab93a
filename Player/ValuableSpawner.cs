using System.Collections.Generic;
using TalreLin.School.Core.Tools.EntitySystem.Spawner;
using TalreLin.School.Core.Valuables.Scripts;
using UnityEngine;
using Zenject;

namespace Player
{
    /// <summary>
    /// Stands in, in the tool scenes, for the game's EntitySpawner with its ValuableEntityManager (both wait for the nums
    /// and the place-value cube settings of other tool groups): it makes the valuables, sums their values and keeps that
    /// sum under the cap the way EntitySpawner does.
    /// </summary>
    public class ValuableSpawner : EntitySpawnerBase<ValuableBase>
    {
        [Inject] private IInstantiator factory;

        private readonly List<ValuableBase> valuables = new List<ValuableBase>();

        private int Total()
        {
            valuables.RemoveAll(v => v == null);
            int total = 0;
            foreach (ValuableBase valuable in valuables) total += valuable.IntValue;
            return total;
        }

        public override int GetSpawnableAmount(int amount) => Mathf.Max(0, Mathf.Min(settings.max - Total(), amount));

        public override ValuableBase Spawn(ValuableBase prefab, int amount = 1, Vector3 position = default)
        {
            ValuableBase valuable = factory.InstantiatePrefab(prefab).GetComponent<ValuableBase>();
            valuable.gameObject.SetActive(true);
            valuable.SetValue(amount, easing: 1000);
            valuables.Add(valuable);
            return valuable;
        }

        public override ValuableBase SpawnIntoBounds(ValuableBase prefab, Vector3 from, Bounds intoBounds, int amount = 1)
        {
            if (Total() + amount > settings.max)
                throw new System.ArgumentException("You reached the maximum value");
            ValuableBase valuable = Spawn(prefab, amount);
            valuable.transform.position = new Vector3(Random.Range(intoBounds.min.x, intoBounds.max.x), Random.Range(intoBounds.min.y, intoBounds.max.y));
            return valuable;
        }
    }
}
