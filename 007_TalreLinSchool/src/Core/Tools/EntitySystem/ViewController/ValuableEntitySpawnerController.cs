/*
 * Binds the generic spawner controller to ValuableBase so it can be used as a component.
 */
using TalreLin.School.Core.Valuables.Scripts;

namespace TalreLin.School.Core.Tools.EntitySystem.ViewController
{
    public class ValuableEntitySpawnerController : EntitySpawnerControllerBase<ValuableBase> { }
}
