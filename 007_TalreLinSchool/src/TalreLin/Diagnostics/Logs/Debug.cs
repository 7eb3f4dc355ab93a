namespace TalreLin.Diagnostics.Logs
{
    /// <summary>
    /// The log class the progression status manager aliases as Debug. Nothing calls it, so it has
    /// no members.
    /// </summary>
    public static class Debug
    {
    }
}
