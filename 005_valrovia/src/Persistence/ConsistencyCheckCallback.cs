namespace VALROVIA.Persistence
{
    /// <summary>
    /// Called with the loaded DataPersistenceObjectModel and the step it was loaded during, so the
    /// handler can check or repair its data.
    /// </summary>
    public delegate void ConsistencyCheckCallback(object source, string where);
}
