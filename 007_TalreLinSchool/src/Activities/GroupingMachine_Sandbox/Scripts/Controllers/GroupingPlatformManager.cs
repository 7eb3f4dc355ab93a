/*
 * Spawns a new platform for a chain's add button; the caller, the root's RootAttachSinglePlatform,
 * then scales, places and chains it.
 */
using TalreLin.School.Activities.GroupingMachine_Sandbox.Scripts.View;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Activities.GroupingMachine_Sandbox.Scripts.Controllers
{
    /// <summary>Makes new platforms from the platform prefab, under the platforms' container.</summary>
    public class GroupingPlatformManager : MonoBehaviour
    {
        [SerializeField] private GroupingPlatform platformPrefab;
        [SerializeField] private Transform container;

        [Inject] private IInstantiator instantiator;

        public GroupingPlatform SpawnPlatform()
        {
            // Spawning through the injected instantiator fills the new platform's own injected
            // manager and slicer, which its add and cut buttons call.
            return instantiator.InstantiatePrefabForComponent<GroupingPlatform>(platformPrefab, container);
        }
    }
}
