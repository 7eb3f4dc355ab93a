/*
 * Holds one session per profile and product pair in a dictionary and creates sessions through an
 * injected factory. It subscribes to profile additions and removals and to product selection. As a
 * result, sessions appear for new profiles and for every profile when a product is chosen, and
 * they disappear when a profile is removed. Dispose unsubscribes all three handlers and empties
 * the map.
 */
using TalreLin.AccountServices.Profiles.ProfileSessionCommandManager.Session;
using TalreLin.School.Products;
using Ralvania.Profiles;
using Ralvania.Profiles.Session;
using System;
using System.Collections.Generic;
using System.Linq;
using Zenject;

namespace TalreLin.School.Profiles.Sessions {
    public class ProductProfileSessionManager : IProductProfileSessionManager, IDisposable, IInitializable {

        public IEnumerable<IProfileSession> Sessions => map.Values;

        private readonly IFactory<IProfile, IProductInfo, IProductProfileSession> factory;
        private readonly IProductManager productManager;
        public IProductInfo CurrentProduct => productManager.Current;

        public IEnumerable<IProductProfileSession> ProductSessions => map.Values;

        private readonly IProfileManager profileManager;
        /// <summary>
        /// Keyed by the profile and product pair; the KeyValuePair struct compares both parts with
        /// their own Equals, while TryGet matches products by Name.
        /// </summary>
        protected readonly Dictionary<KeyValuePair<IProfile, IProductInfo>, IProductProfileSession> map =
            new Dictionary<KeyValuePair<IProfile, IProductInfo>, IProductProfileSession>();

        public ProductProfileSessionManager(IProfileManager profileManager, IProductManager productManager, IFactory<IProfile, IProductInfo, IProductProfileSession> factory) {
            this.productManager = productManager;
            this.factory = factory;
            this.profileManager = profileManager;
            this.profileManager.onAdded += OnProfileAdded;
            this.profileManager.onRemoved += OnProfileRemoved;
            this.productManager.onCurrentProductSelected += OnProductSelected;

            // Every existing profile gets a session for the current product up front, when there is one
            // (OnProductSelected makes them later otherwise); Create throws if one already exists.
            if (productManager.Current != null) {
                foreach (var profile in profileManager) {
                    Create(profile, productManager.Current);
                }
            }
        }

        void OnProfileAdded(IProfile profile) {
            // GetOrCreate is used so that an existing session for the current product is returned
            // instead of making Create throw.
            this.GetOrCreate(profile, productManager.Current);
        }

        void OnProfileRemoved(IProfile profile) {
            Remove(profile);
        }

        void OnProductSelected(IProductInfo productInfo) {
            // A null selection creates nothing; otherwise only profiles without a session under
            // this exact key get one.
            if (productInfo is null == false) {
                foreach (IProfile profile in profileManager) {
                    if (!map.ContainsKey(new KeyValuePair<IProfile, IProductInfo>(profile, productInfo))) {
                        Create(profile, productInfo);
                    }
                }
            }
        }

        public void Initialize() {
            
        }

        public IProfileSession Create(IProfile profile) {
            return Create(profile, productManager.Current);
        }

        public IProductProfileSession Create(IProfile profile, IProductInfo product) {
            // The duplicate check goes through TryGet, so a profile that already has a session for
            // a product with the same Name causes a throw.
            if(this.TryGet(profile, product, out var session))
                throw new InvalidOperationException($"{profile} already added");

            // The assignment expression stores the new session and also returns it.
            return map[new KeyValuePair<IProfile, IProductInfo>(profile, product)] = CreateProfileContext(profile, product);
        }

        protected IProductProfileSession CreateProfileContext(IProfile profile, IProductInfo product) {
            return factory.Create(profile, product);
        }

        public void Remove(IProfile profile) {
            // Profiles match by Id here, and ToList snapshots the keys so the map can change
            // during the loop; each matching pair then goes through the two-argument Remove.
            foreach (var toRemove in this.map.Keys.Where(x => x.Key.Id == profile.Id).ToList()) {
                Remove(toRemove.Key, toRemove.Value);
            }
        }

        public void Remove(IProfile profile, IProductInfo product) {
            // Throws when TryGet finds no session for this profile and product Name.
            if(!this.TryGet(profile, product, out var session)) 
                throw new InvalidOperationException($"{profile} not added");

            map.Remove(new KeyValuePair<IProfile, IProductInfo>(profile, product));
        }

        public void Dispose() {
            profileManager.onAdded -= OnProfileAdded;
            profileManager.onRemoved -= OnProfileRemoved;
            productManager.onCurrentProductSelected -= OnProductSelected;
            // Sessions are dropped from the map without being torn down.
            map.Clear();
        }
    }
}
