namespace TalreLin.School.Core.Tools.PlaceValueCube.Entity
{
    /// <summary>
    /// The cube pool the bounds spawner is typed with; the pools themselves live in PlaceValueEntityPoolManager.
    /// </summary>
    public class PlaceValueEntityPool
    {
    }
}
