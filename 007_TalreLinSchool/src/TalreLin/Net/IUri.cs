namespace TalreLin.Net
{
    /// <summary>
    /// An address, given as is or chosen by the current environment.
    /// </summary>
    public interface IUri
    {
        System.Uri Value { get; }
    }
}
