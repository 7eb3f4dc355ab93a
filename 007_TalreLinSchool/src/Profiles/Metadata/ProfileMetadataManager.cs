/*
 * Keeps an in-memory cache of per-profile, per-product metadata commits, backed by a
 * ProductProfileMetadataStorer, and mirrors profile changes into it. Entries are keyed by profile
 * Id and product Name joined with an underscore. GetProfileState fills a missing entry from the
 * storer, or from fresh metadata built from the profile, and Initialize uses it to apply stored
 * metadata to every profile for the current product. A profile update rebuilds the entry, persists
 * it and triggers a synchronized update unless the rebuilt metadata equals the cached one. Removal
 * through the sync manager drops every cached entry for that profile along with its stored data.
 */
using TalreLin.School.Products;
using Ralvania.CloudStorage;
using Ralvania.Profiles;
using Ralvania.Profiles.Synchronization;
using Ralvania.Synchronization;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Profiles.Metadata {
    public class ProfileMetadataManager : IProfileMetadataManager, IInitializable {
        /// <summary>
        /// Cache of commits keyed by "&lt;profile Id&gt;_&lt;product Name&gt;"; a key may hold a
        /// null value, which GetProfileState treats as missing.
        /// </summary>
        readonly Dictionary<string, ICommit> commits = new Dictionary<string, ICommit>();
        readonly ISyncProfileManager syncProfileManager;
        private IProductManager productManager;
        private IProfileManager profileManager;
        private ProductProfileMetadataStorer metadataStorer;

        public ProfileMetadataManager(IProfileManager profileManager, IProductManager productManager, ProductProfileMetadataStorer metadataStorer, ISyncProfileManager syncProfileManager) {
            this.productManager = productManager;
            this.profileManager = profileManager;
            this.metadataStorer = metadataStorer;

            this.profileManager.onUpdated += OnProfileMofified;

            this.syncProfileManager = syncProfileManager;
            this.syncProfileManager.onRemoved += OnProfileRemoved;

            // Applies stored metadata during construction rather than waiting for an external
            // Initialize call.
            Initialize();
        }

        public void Initialize() {
            // With no current product there is no key to read, so nothing is applied.
            if (productManager.Current != null) {
                foreach (IProfile profile in profileManager) {
                    // GetProfileState loads or creates the cache entry, so after this loop every
                    // profile has one for the current product.
                    ProfileCloudMetadata meta = ProfileCloudMetadata.FromBytes(GetProfileState(profile, productManager.Current).Data);
                    meta.ApplyTo(profile);
                }
            }
        }

        public void DeleteMetadata(IProfile profile) {
            // The "Id_" prefix selects every product's entry for this profile, and ToList copies
            // the matches so the dictionary isn't changed while it is enumerated; for example, Id
            // "7" removes "7_Math" and "7_Art" but not "71_Math".
            var keys = commits.Where(c => c.Key.StartsWith(profile.Id + "_")).ToList();
            
            foreach(var c in keys) {
                commits.Remove(c.Key);
            }

            metadataStorer.DeleteProfile(profile);
        }

        public ICommit GetProfileState(IProfile profile, IProductInfo product) {
            string key = GetProfileProductKey(profile, product);

            // A cached non-null commit wins over storage, so changes made in the storer aren't
            // seen until this entry is replaced or removed.
            if (commits.ContainsKey(key) &&  commits[key] != null) {
                return commits[key];
            }

            ProfileCloudMetadata PCM;

            if (!metadataStorer.TryGetSettings(profile, product, out PCM)) {
                // Nothing is stored, so the metadata is built from the profile itself and stamped
                // with the current local time.
                PCM = new ProfileCloudMetadata(profile, DateTime.Now);
            }

            commits[key] = new ProfileMetadataCommit(PCM);
            return commits[key];
        }

        public void SetProfileState(ICommit state, IProfile profile, IProductInfo product) {
            // A null state clears both the cache entry and the stored settings for this profile
            // and product.
            if (state == null) {
                commits.Remove(GetProfileProductKey(profile, product));
                DeleteStorage(profile, product);
                return;
            }
            string key = GetProfileProductKey(profile, product);
            // The incoming commit is wrapped in a new ProfileMetadataCommit before caching, then
            // applied to the profile and persisted.
            commits[key] = new ProfileMetadataCommit(state);
            UpdateProfile(commits[key], profile, product);
        }

        /// <summary>
        /// Rebuilds metadata from the profile using the cached timestamp, so a change in time alone
        /// doesn't count as a modification.
        /// </summary>
        private void OnProfileMofified(IProfile profile) {
            if (profile != null && productManager.Current != null) {
                bool modified = true;
                string commit_key = GetProfileProductKey(profile, productManager.Current);

                //  Skip pushing if identical cloud for the profile already exists
                DateTime last_modified = DateTime.Now;

                if (commits.ContainsKey(commit_key)){
                    // The cached "last-modified" value is parsed with the invariant culture; if it
                    // doesn't parse, the current time is used instead.
                    if (!DateTime.TryParse(commits[commit_key].Metadata["last-modified"], System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out last_modified)) {
                        last_modified = DateTime.Now;
                    }

                    ProfileCloudMetadata old_meta = ProfileCloudMetadata.FromBytes(commits[commit_key].Data);
                    ProfileCloudMetadata curr_meta = new ProfileCloudMetadata(profile, last_modified);
                    if (old_meta.Equals(curr_meta)) {
                        modified = false;
                    }
                }

                // With no cached entry, modified stays true, so the first update for a profile and
                // product always persists and synchronizes.
                if (modified) {
                    // Create a new metadata object and update cloud data if profile was external modified
                    var metadata = new ProfileCloudMetadata(profile, DateTime.Now);
                    commits[commit_key] = new ProfileMetadataCommit(metadata);   
                    metadataStorer.SetSettings(profile, productManager.Current, metadata);         
                    // The synchronized update is pushed only after both the cache and the storer
                    // hold the new metadata.
                    syncProfileManager.SynchronizedUpdate(profile);
                }
            }           
        }

        private void UpdateProfile(ICommit commit, IProfile profile, IProductInfo product) {
            ProfileCloudMetadata metadata = ProfileCloudMetadata.FromBytes(commit.Data);
            DateTime last_modified;

            // Uses the same invariant-culture parse as OnProfileMofified, falling back to the
            // current time; the commit's timestamp then overrides the one carried in its data.
            if (!DateTime.TryParse(commit.Metadata["last-modified"], System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out last_modified)) {
                last_modified = DateTime.Now;
            }

            metadata.LastModified = last_modified;

            if (metadata != null) {
                metadata.ApplyTo(profile);
                metadataStorer.SetSettings(profile, product, metadata);
            }
        }

        private string GetProfileProductKey(IProfile profile, IProductInfo productInfo) {
            // Example: Id "7" and product "Math" give "7_Math".
            return profile.Id + "_" + productInfo.Name;
        }

        private void OnProfileRemoved(IProfile profile) {
            DeleteMetadata(profile);
        }

        private void DeleteStorage(IProfile profile, IProductInfo product) {
            // Stored settings are cleared by passing null metadata.
            metadataStorer.SetSettings(profile, product, null);
        }
    }
}
