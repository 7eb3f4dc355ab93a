/*
 * Empties the grouping machine's scene. Each entity is taken off its platform and told it left the
 * scene before its object is destroyed, and every platform object is destroyed.
 */
using TalreLin.School.Activities.GroupingMachine_Sandbox.Scripts.Entity;
using TalreLin.School.Activities.GroupingMachine_Sandbox.Scripts.View;
using UnityEngine;

namespace TalreLin.School.Activities.GroupingMachine_Sandbox.Scripts.Controllers
{
    /// <summary>Clears the machine: every entity, every platform.</summary>
    public class TrashController : MonoBehaviour
    {
        public void DestroyAllEntities()
        {
            foreach (GroupableEntity entity in FindObjectsOfType<GroupableEntity>())
            {
                entity.RemoveFromPlatform();
                entity.OnRemovedFromScene();
                // Destroy only takes effect at the end of the frame, so a FindObjectsOfType call
                // later in this frame can still return these entities.
                Destroy(entity.gameObject);
            }
        }

        public void DestroyAllPlatforms()
        {
            foreach (GroupingPlatform platform in FindObjectsOfType<GroupingPlatform>())
            {
                Destroy(platform.gameObject);
            }
        }
    }
}
