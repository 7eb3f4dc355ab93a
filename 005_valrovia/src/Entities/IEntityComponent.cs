namespace VALROVIA.Entities
{
    /// <summary>
    /// A part of an IEntity.
    /// </summary>
    public interface IEntityComponent
    {
    }
}
