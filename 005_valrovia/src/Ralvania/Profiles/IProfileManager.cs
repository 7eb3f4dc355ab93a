namespace Ralvania.Profiles
{
    /// <summary>
    /// The player profiles; Current is the profile in use, null while none is chosen.
    /// </summary>
    public interface IProfileManager
    {
        IProfile Current { get; }
    }
}
