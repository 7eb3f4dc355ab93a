/*
 * Abstract ISynchronizer<IProfile> that forwards its state, fault, stream and Synchronize members
 * to an inner synchronizer chosen by profile and current product. GetOrCreateSynchronizer builds a
 * key from the profile Id and the current product Name. On first use it creates a synchronizer
 * through the subclass's CreateSynchronizer, initializes it if it implements IInitializable, and
 * caches it. Dispose disposes every cached synchronizer that is IDisposable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Cysharp.Threading.Tasks;
using TalreLin.School.Products;
using Ralvania.Profiles;
using Ralvania.Synchronization;
using Zenject;

namespace TalreLin.School.Profiles.Synchronization
{
    public abstract class ProductProfileSynchronizer : ISynchronizer<IProfile>
    {
        protected readonly IProductManager productManager;
        protected readonly IProfile entity;
        /// <summary>
        /// Entries are never removed, so switching back to an earlier product reuses the
        /// synchronizer created for it.
        /// </summary>
        protected Dictionary<string, ISynchronizer<IProfile>> productSynchronizers =
            new Dictionary<string, ISynchronizer<IProfile>>();

        public bool IsSynchronizing => GetOrCreateSynchronizer().IsSynchronizing;
        public SynchronizationState State => GetOrCreateSynchronizer().State;
        public SynchronizationException Fault => GetOrCreateSynchronizer().Fault;
        public IUniTaskAsyncEnumerable<SynchronizationState> StateStream => GetOrCreateSynchronizer().StateStream;
        public IProfile Entity { get { return entity;} }

        public ProductProfileSynchronizer(IProductManager productManager, IProfile entity)
        {
            this.productManager = productManager;
            this.entity = entity;
        }

        protected abstract ISynchronizer<IProfile> CreateSynchronizer();

        public virtual UniTask<SynchronizationState> Synchronize(
            SynchronizationState fromState,
            CancellationToken cancellationToken = default)
            => GetOrCreateSynchronizer().Synchronize(fromState, cancellationToken);

        protected virtual ISynchronizer<IProfile> GetOrCreateSynchronizer()
        {
            ISynchronizer<IProfile> synchronizer;
            // Example: profile Id 7 with product Name Math gives key 7_Math. The key is rebuilt on
            // every access, so State and StateStream follow whichever product is current at that
            // moment.
            var synchronizerKey = Entity.Id + "_" + productManager.Current.Name;
            if (!productSynchronizers.TryGetValue(synchronizerKey, out synchronizer))
            {
                synchronizer = CreateSynchronizer();

                // Initialization happens once, before caching, so later lookups get an already
                // initialized instance.
                if (synchronizer is IInitializable) ((IInitializable) synchronizer).Initialize();
                
                productSynchronizers.Add(synchronizerKey, synchronizer);
            }

            return synchronizer;
        }

        public virtual void Dispose()
        {
            foreach (var disposable in productSynchronizers.Values.OfType<IDisposable>()) disposable.Dispose();
        }
    }
}
