using System.Collections;
using TalreLin.School.Activities.GroupingMachine_Sandbox.Scripts.View;
using TalreLin.School.Core.Tools.PlaceValueCube.Entity;
using TalreLin.School.Utilities;
using UnityEngine;
using UnityEngine.EventSystems;
using VALROVIA.Core.Math;

namespace TalreLin.School.Activities.GroupingMachine_Sandbox.Scripts.Entity
{
    /// <summary>
    /// A place-value cube on the grouping machine, worth 10 to the power of its place: moved by its own drag, it lands on
    /// the platform it is let go over, or leaves its platform when let go elsewhere.
    /// </summary>
    [RequireComponent(typeof(PlaceValueCube))]
    public class GroupablePlaceValueCube : GroupableEntity
    {
        private PlaceValueCube cube;

        public override int Value => (int)Mathf.Pow(10, cube.Place);

        private void Awake()
        {
            Init();
        }

        public override void Init()
        {
            cube = GetComponent<PlaceValueCube>();
            cube.onBeginDrag += OnBeginDrag;
            cube.onDrag += OnDrag;
            cube.onEndDrag += OnEndDrag;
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
            Vector2 size = cube.Size;
            return new Rect((Vector2)transform.position - size / 2, size).Overlaps(bounds);
        }

        public override void TravelToPlatform(GroupingPlatform platform)
        {
            Rect area = platform.DropAreaRect;
            float halfWidth = cube.Size.x / 2;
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

        private void OnBeginDrag(PlaceValueCube draggedCube, PointerEventData eventData)
        {
            IsDragged = true;
            DragStart.Invoke(this);
        }

        private void OnDrag(PlaceValueCube draggedCube, PointerEventData eventData)
        {
            Drag.Invoke(this);
        }

        private void OnEndDrag(PlaceValueCube draggedCube, PointerEventData eventData)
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
