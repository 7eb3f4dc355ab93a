using TalreLin.School.Core.Valuables.Scripts;
using UnityEngine;
using UnityEngine.EventSystems;

namespace TalreLin.School.Activities.GroupingMachine_Sandbox.Scripts.Entity
{
    /// <summary>
    /// An apple or a noom on the grouping machine, worth its valuable's value: dragged, it lands on the platform it is let
    /// go over, or leaves its platform when let go elsewhere.
    /// </summary>
    [RequireComponent(typeof(ValuableBase))]
    public class GroupableValuable : GroupableBody, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [SerializeField] private Vector2 size = new Vector2(0.5f, 0.5f);

        private ValuableBase valuable;

        public override int Value => valuable.IntValue;

        protected override Vector2 Size => size;

        public override void Init()
        {
            valuable = GetComponent<ValuableBase>();
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            BeginDragging();
        }

        public void OnDrag(PointerEventData eventData)
        {
            Vector3 position = Camera.main.ScreenToWorldPoint(eventData.position);
            transform.position = new Vector3(position.x, position.y, transform.position.z);
            Drag.Invoke(this);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            Land();
        }
    }
}
