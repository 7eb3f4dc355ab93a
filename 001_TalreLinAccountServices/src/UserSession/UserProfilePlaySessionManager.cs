/*
 * Finds or makes the profile named after the signed-in user, selects it and starts its session.
 * Quit works from whichever profile is selected, not from the user. Both reuse the profile's
 * existing session from the session manager and create one only when none matches.
 */
using System.Linq;
using Cysharp.Threading.Tasks;
using Ralvania.Profiles;
using Ralvania.Profiles.Session;
using VALROVIA.LoginAccess;

namespace TalreLin.AccountServices.UserSession
{
    /// <summary>
    /// The play of a signed-in user on the user's own profile (its nickname is the user's name, made at the first
    /// start): Start selects it and starts its session, Quit quits the session and selects none.
    /// </summary>
    public abstract class UserProfilePlaySessionManager : IUserPlaySessionManager
    {
        private readonly LoginAccessController loginAccess;
        private readonly ProfileManager profileManager;
        private readonly IProfileSessionManager profileSessionManager;

        protected UserProfilePlaySessionManager(LoginAccessController loginAccess, ProfileManager profileManager,
            IProfileSessionManager profileSessionManager)
        {
            this.loginAccess = loginAccess;
            this.profileManager = profileManager;
            this.profileSessionManager = profileSessionManager;
        }

        public virtual async UniTask Start()
        {
            var name = loginAccess.CurrentUser.Name;
            // The match is by nickname alone and takes the first Profile found, so two users with
            // the same name get the same profile.
            var profile = profileManager.OfType<Profile>().FirstOrDefault(p => p.Nickname == name);
            if (profile == null)
            {
                profile = new Profile { Nickname = name };
                profileManager.Add(profile);
            }

            profileManager.Select(profile);
            await GetOrCreateSession(profile).Start();
        }

        public virtual async UniTask Quit()
        {
            // With nothing selected there is nothing to quit, and the selection stays null.
            var profile = profileManager.Current;
            if (profile == null)
            {
                return;
            }

            var session = GetOrCreateSession(profile);
            // A session without a play session is not quit, but the profile is still deselected.
            if (session.PlaySession != null)
            {
                await session.Quit();
            }
            profileManager.Select(null);
        }

        private IProfileSession GetOrCreateSession(IProfile profile)
        {
            // Sessions are matched with Equals on the profile, so Quit may create a session only
            // to find it has no play session.
            return profileSessionManager.Sessions.FirstOrDefault(s => s.Profile.Equals(profile))
                ?? profileSessionManager.Create(profile);
        }
    }
}
