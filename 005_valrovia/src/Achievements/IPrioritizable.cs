namespace VALROVIA.Achievements
{
    /// <summary>
    /// Higher priorities are tried first.
    /// </summary>
    public interface IPrioritizable
    {
        int Priority { get; }
    }
}
