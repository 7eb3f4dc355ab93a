/*
 * Spawns an amount of a prefab at a position, which defaults to the zero vector, or into bounds,
 * and reports how much of a requested amount can be spawned.
 */
using UnityEngine;

namespace TalreLin.School.Core.Tools.EntitySystem.Spawner
{
    public interface IEntitySpawner<T>
    {
        T Spawn(T prefab, int amount = 1, Vector3 position = new Vector3());
        T SpawnIntoBounds(T prefab, Vector3 from, Bounds intoBounds, int amount = 1);
        int GetSpawnableAmount(int amount);
    }
}
