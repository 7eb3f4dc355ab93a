using System;
using System.Collections.Generic;
using System.Linq;

namespace Ralvania.Profiles.Session
{
    /// <summary>
    /// One session per profile: made by Create or when the profile manager adds a profile, dropped
    /// when its profile is removed. Subclasses say how a session is made.
    /// </summary>
    public abstract class ProfileSessionManager : IProfileSessionManager, IDisposable
    {
        private readonly IProfileManager profileManager;
        private readonly List<IProfileSession> sessions = new List<IProfileSession>();

        public IEnumerable<IProfileSession> Sessions => sessions;

        protected ProfileSessionManager(IProfileManager profileManager)
        {
            this.profileManager = profileManager;
            profileManager.onAdded += OnProfileAdded;
            profileManager.onRemoved += Remove;
        }

        protected abstract IProfileSession CreateProfileContext(IProfile profile);

        public IProfileSession Create(IProfile profile)
        {
            var session = CreateProfileContext(profile);
            sessions.Add(session);
            return session;
        }

        public void Remove(IProfile profile)
        {
            sessions.RemoveAll(s => s.Profile.Equals(profile));
        }

        private void OnProfileAdded(IProfile profile)
        {
            if (!sessions.Any(s => s.Profile.Equals(profile)))
                Create(profile);
        }

        public void Dispose()
        {
            profileManager.onAdded -= OnProfileAdded;
            profileManager.onRemoved -= Remove;
        }
    }
}
