/*
 * Calls OnReset on every active IResetable found on this system's parent or anywhere below it.
 */
using TalreLin.Entities;
using TalreLin.School.Activities.CountingJump_MiniGame.Systems.api;
using System.Linq;

namespace TalreLin.School.Activities.CountingJump_MiniGame.Systems
{
    public class ResetSystem : EntitySystem
    {
        public void Reset()
        {
            transform.parent.GetComponentsInChildren<IResetable>().ToList().ForEach(ir => ir.OnReset());
        }
    }
}
