using System.Collections.Generic;
using System.Linq;
using TalreLin.School.Activities.GroupingMachine_Sandbox.Scripts.Entity;
using TalreLin.School.Activities.GroupingMachine_Sandbox.Scripts.Models;
using TalreLin.School.Activities.GroupingMachine_Sandbox.Scripts.View;
using UnityEngine;
using VALROVIA.Core;

namespace TalreLin.School.Activities.GroupingMachine_Sandbox.Scripts.Controllers
{
    /// <summary>
    /// The scene's grouping machine state: each chain of platforms (left to right) with its platforms' values, and the
    /// entities on no platform.
    /// </summary>
    public class GroupingMachineStateManager : MonoBehaviour, IStateable<GroupingMachineSandboxStatus>
    {
        public GroupingMachineSandboxStatus GetState()
        {
            var machines = FindObjectsOfType<GroupingPlatform>()
                .Where(p => p.Model.IsAttachedPlatformsRoot)
                .OrderBy(p => p.transform.position.x)
                .Select(root => new MachineValues { platformValues = root.AttachedPlatforms.Select(p => p.Model.Value).ToList() })
                .ToList();
            List<GroupableEntity> free = FindObjectsOfType<GroupableEntity>().Where(e => e.Platform == null).ToList();
            return new GroupingMachineSandboxStatus(free.Count, machines, free.Sum(e => e.Value));
        }

        /// <summary>The scene is built by its owner (the quiz lays out each question's platforms and entities itself), so a
        /// state is not pushed back onto it.</summary>
        public void SetState(GroupingMachineSandboxStatus state)
        {
        }
    }
}
