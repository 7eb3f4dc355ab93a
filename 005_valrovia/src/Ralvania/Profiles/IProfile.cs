namespace Ralvania.Profiles
{
    /// <summary>
    /// A player profile.
    /// </summary>
    public interface IProfile
    {
    }
}
