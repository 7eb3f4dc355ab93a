namespace Ralvania.Synchronization
{
    /// <summary>
    /// Base of the triggers of one synchronizer type; Initialize runs once Synchronizer is set.
    /// </summary>
    public abstract class SynchronizationTrigger<TSynchronizer, TEntity> : ISynchronizationTrigger
        where TSynchronizer : ISynchronizer<TEntity>
    {
        public TSynchronizer Synchronizer { get; private set; }

        void ISynchronizationTrigger.Initialize(object synchronizer)
        {
            Synchronizer = (TSynchronizer)synchronizer;
            Initialize();
        }

        public virtual void Initialize()
        {
        }

        public virtual void Dispose()
        {
        }
    }
}
