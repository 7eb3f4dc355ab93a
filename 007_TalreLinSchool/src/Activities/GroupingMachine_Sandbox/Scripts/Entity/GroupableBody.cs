using System.Collections;
using TalreLin.School.Activities.GroupingMachine_Sandbox.Scripts.View;
using TalreLin.School.Utilities;
using UnityEngine;
using VALROVIA.Core.Math;

namespace TalreLin.School.Activities.GroupingMachine_Sandbox.Scripts.Entity
{
    /// <summary>
    /// A groupable piece of a given size on the grouping machine: let go over a platform, it lands on it (travelling down
    /// within its drop area), let go elsewhere, it leaves its platform.
    /// </summary>
    public abstract class GroupableBody : GroupableEntity
    {
        protected abstract Vector2 Size { get; }

        private void Awake()
        {
            Init();
        }

        public override void OnAddedToScene()
        {
            gameObject.SetActive(true);
        }

        public override void OnRemovedFromScene()
        {
            RemoveFromPlatform();
        }

        public override bool Overlaps(Rect bounds)
        {
            return new Rect((Vector2)transform.position - Size / 2, Size).Overlaps(bounds);
        }

        public override void TravelToPlatform(GroupingPlatform platform)
        {
            Rect area = platform.DropAreaRect;
            float halfWidth = Size.x / 2;
            Vector3 target = new Vector3(Mathf.Clamp(transform.position.x, area.xMin + halfWidth, area.xMax - halfWidth),
                platform.HoverLowerLimit.position.y, transform.position.z) + bottomAnchorOffset;
            StartCoroutine(Travel(target));
        }

        private IEnumerator Travel(Vector3 target)
        {
            isTravelingTowardsPlaform = true;
            yield return AnimationUtils.Move(transform, transform.position, target, 0.2f, Ease.OutCubic, true);
            isTravelingTowardsPlaform = false;
        }

        protected void BeginDragging()
        {
            IsDragged = true;
            DragStart.Invoke(this);
        }

        /// <summary>
        /// The drag ends over a platform (it lands there) or elsewhere (it leaves its platform).
        /// </summary>
        protected void Land()
        {
            IsDragged = false;
            GroupingPlatform platform = GroupingPlatform.Under(this);
            if (platform != null)
            {
                AddToPlatform(platform);
                TravelToPlatform(platform);
            }
            else
            {
                RemoveFromPlatform();
            }
            DragEnd.Invoke(this);
        }
    }
}
