namespace Ralvania.Profiles
{
    /// <summary>
    /// One settings entry of a profile; serialized by reference, compared by value.
    /// </summary>
    public interface IProfileMetadata
    {
    }
}
