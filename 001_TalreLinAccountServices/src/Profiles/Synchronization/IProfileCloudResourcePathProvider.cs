using Ralvania.Profiles;

namespace TalreLin.AccountServices.Profiles.Synchronization
{
    /// <summary>
    /// Where a resource of a profile (e.g. "state") is kept in the cloud storage.
    /// </summary>
    public interface IProfileCloudResourcePathProvider
    {
        string GetRemoteResourcePath(IProfile profile, string resource);
    }
}
