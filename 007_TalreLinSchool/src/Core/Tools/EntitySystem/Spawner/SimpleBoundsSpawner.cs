namespace TalreLin.School.Core.Tools.EntitySystem.Spawner
{
    /// <summary>
    /// A spawner of TEntity into bounds, typed with the entity's pool and pool manager.
    /// </summary>
    public abstract class SimpleBoundsSpawner<TEntity, TPool, TPoolManager> : EntitySpawnerBase<TEntity>
    {
    }
}
