using System.Linq;
using TalreLin.School.Activities.GroupingMachine_Sandbox.Scripts.View;
using UnityEngine;

namespace TalreLin.School.Activities.GroupingMachine_Sandbox.Scripts.Controllers
{
    /// <summary>While enabled, cuts a chain of platforms at a platform: it and the ones after it become a machine of
    /// their own, moved a gap to the right.</summary>
    public class GroupingPlatformSlicer : MonoBehaviour
    {
        [SerializeField] private float gap = 0.5f;

        public void Slice(GroupingPlatform platform)
        {
            if (!enabled || platform.Model.IsAttachedPlatformsRoot)
            {
                return;
            }
            GroupingPlatform root = platform.Model.AttachedPlatformsRoot;
            var rest = root.Model.SplitAt(platform);
            root.RootAttachPlatforms(root.AttachedPlatforms.Skip(1).ToList());
            platform.RootAttachPlatforms(rest);
            platform.AttachedPlatforms.ForEach(p => p.transform.position += Vector3.right * gap);
        }
    }
}
