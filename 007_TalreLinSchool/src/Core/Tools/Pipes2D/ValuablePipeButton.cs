using TalreLin.School.Core.Valuables.Scripts;

namespace TalreLin.School.Core.Tools.Pipes2D
{
    /// <summary>
    /// The pipe button of valuables (nooms, apples...), joining a ValuableEntitySpawnerController.
    /// </summary>
    public class ValuablePipeButton : PipeButton<ValuableBase> { }
}
