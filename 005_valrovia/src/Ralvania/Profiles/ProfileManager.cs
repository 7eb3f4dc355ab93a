using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Ralvania.Profiles.Storage;
using Ralvania.Profiles.Synchronization;

namespace Ralvania.Profiles
{
    /// <summary>
    /// The profiles of this device, kept in the app storage: every change is saved at once.
    /// </summary>
    public class ProfileManager : ISyncProfileManager
    {
        private readonly ProfileManagerStorer storer;
        private readonly ProfileManagerState state;

        public event Action<IProfile> onAdded;
        public event Action<IProfile> onRemoved;
        public event Action<IProfile> onUpdated;
        public event Action<IProfile> onSelected;

        public ProfileManager(ProfileManagerStorer storer)
        {
            this.storer = storer;
            state = storer.Load();
        }

        public IProfile Current => state.profiles.FirstOrDefault(p => p.Id == state.currentId);

        public void Add(Profile profile)
        {
            state.profiles.Add(profile);
            storer.Save(state);
            onAdded?.Invoke(profile);
        }

        public void Remove(IProfile profile)
        {
            // Removing the current profile leaves none chosen.
            if (profile.Id == state.currentId)
                state.currentId = null;

            state.profiles.RemoveAll(p => p.Id == profile.Id);
            storer.Save(state);
            onRemoved?.Invoke(profile);
        }

        /// <summary>
        /// Makes the profile current; null chooses none. Saved once told, so what the listeners set on it (its language) is kept.
        /// </summary>
        public void Select(IProfile profile)
        {
            state.currentId = profile?.Id;
            onSelected?.Invoke(profile);
            storer.Save(state);
        }

        public void Update(IProfile profile)
        {
            SynchronizedUpdate(profile);
            onUpdated?.Invoke(profile);
        }

        public void SynchronizedUpdate(IProfile profile)
        {
            // An edited copy replaces the kept profile of the same Id.
            var index = state.profiles.FindIndex(p => p.Id == profile.Id);
            if (index >= 0 && profile is Profile edited)
                state.profiles[index] = edited;

            storer.Save(state);
        }

        public IEnumerator<IProfile> GetEnumerator() => state.profiles.Cast<IProfile>().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
