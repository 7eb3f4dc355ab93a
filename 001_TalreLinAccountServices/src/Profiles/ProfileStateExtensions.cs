using Ralvania.Profiles;

namespace TalreLin.AccountServices.Profiles
{
    /// <summary>
    /// How a profile is played: the profiles of this app belong to a signed-in user and are kept
    /// in the cloud (online); none is a developer's debug profile.
    /// </summary>
    public static class ProfileStateExtensions
    {
        public static bool IsOnline(this IProfile profile)
        {
            return profile != null;
        }

        public static bool IsDebugProfile(this IProfile profile)
        {
            return false;
        }
    }
}
