using TalreLin.School.Core.Tools.PlaceValueCube.Entity;
using UnityEngine;
using UnityEngine.EventSystems;

namespace TalreLin.School.Activities.GroupingMachine_Sandbox.Scripts.Entity
{
    /// <summary>
    /// A place-value cube on the grouping machine, worth 10 to the power of its place: moved by its own drag, it lands on
    /// the platform it is let go over, or leaves its platform when let go elsewhere.
    /// </summary>
    [RequireComponent(typeof(PlaceValueCube))]
    public class GroupablePlaceValueCube : GroupableBody
    {
        private PlaceValueCube cube;

        public override int Value => (int)Mathf.Pow(10, cube.Place);

        protected override Vector2 Size => cube.Size;

        public override void Init()
        {
            cube = GetComponent<PlaceValueCube>();
            cube.onBeginDrag += (draggedCube, eventData) => BeginDragging();
            cube.onDrag += (draggedCube, eventData) => Drag.Invoke(this);
            cube.onEndDrag += (draggedCube, eventData) => Land();
        }
    }
}
