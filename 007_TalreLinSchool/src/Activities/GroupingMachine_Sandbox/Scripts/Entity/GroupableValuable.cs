using System.Collections;
using TalreLin.School.Activities.GroupingMachine_Sandbox.Scripts.View;
using TalreLin.School.Core.Valuables.Scripts;
using TalreLin.School.Utilities;
using UnityEngine;
using UnityEngine.EventSystems;
using VALROVIA.Core.Math;

namespace TalreLin.School.Activities.GroupingMachine_Sandbox.Scripts.Entity
{
    /// <summary>
    /// An apple or a noom on the grouping machine, worth its valuable's value: dragged, it lands on the platform it is let
    /// go over, or leaves its platform when let go elsewhere.
    /// </summary>
    [RequireComponent(typeof(ValuableBase))]
    public class GroupableValuable : GroupableEntity, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [SerializeField] private Vector2 size = new Vector2(0.5f, 0.5f);

        private ValuableBase valuable;

        public override int Value => valuable.IntValue;

        private void Awake()
        {
            Init();
        }

        public override void Init()
        {
            valuable = GetComponent<ValuableBase>();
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
            return new Rect((Vector2)transform.position - size / 2, size).Overlaps(bounds);
        }

        public override void TravelToPlatform(GroupingPlatform platform)
        {
            Rect area = platform.DropAreaRect;
            Vector3 target = new Vector3(Mathf.Clamp(transform.position.x, area.xMin + size.x / 2, area.xMax - size.x / 2),
                platform.HoverLowerLimit.position.y, transform.position.z) + bottomAnchorOffset;
            StartCoroutine(Travel(target));
        }

        private IEnumerator Travel(Vector3 target)
        {
            isTravelingTowardsPlaform = true;
            yield return AnimationUtils.Move(transform, transform.position, target, 0.2f, Ease.OutCubic, true);
            isTravelingTowardsPlaform = false;
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            IsDragged = true;
            DragStart.Invoke(this);
        }

        public void OnDrag(PointerEventData eventData)
        {
            Vector3 position = Camera.main.ScreenToWorldPoint(eventData.position);
            transform.position = new Vector3(position.x, position.y, transform.position.z);
            Drag.Invoke(this);
        }

        public void OnEndDrag(PointerEventData eventData)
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
