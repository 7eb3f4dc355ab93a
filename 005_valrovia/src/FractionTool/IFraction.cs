namespace VALROVIA.FractionTool
{
    /// <summary>
    /// A fraction shape of the scene, which a FractionController can be linked to.
    /// </summary>
    public interface IFraction : IFractionable
    {
    }
}
