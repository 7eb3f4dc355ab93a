namespace VALROVIA.Types
{
    /// <summary>
    /// Type helpers; nothing of this namespace is called yet, IAlgoNodeLibrary only imports it.
    /// </summary>
    public static class TypeUtility
    {
    }
}
