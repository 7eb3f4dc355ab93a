/*
 * Spawns a single entity per typed request, whatever count the input or limit check produces.
 */
using TalreLin.School.Core.Tools.Pipes2D;

namespace TalreLin.School.Core.Tools.EntitySystem.ViewController
{
	public class NoomsSpawnerController : ValuableEntitySpawnerController {
		protected override void SpawnMultiple(int count, IPipeButton currentBtn) {
			SpawnFromButton(currentBtn);
		}
	}
}
