namespace VALROVIA.Backend.UserBackend
{
    /// <summary>
    /// The signed-in account.
    /// </summary>
    public interface IUserInfo
    {
        string Id { get; }
    }
}
