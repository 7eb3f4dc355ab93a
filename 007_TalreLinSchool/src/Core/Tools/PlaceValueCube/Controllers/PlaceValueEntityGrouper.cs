/*
 * Groups cubes of one place while a cube is dragged. At the start of a drag, a cube that leads a
 * group of the current capacity keeps it; any other cube leaves its group and starts a new one.
 * OnDrag and OnEndDrag call Gather, which fills empty slots with free nearby cubes and pulls each
 * into a layout slot behind the leader. Handlers are collected once in Awake and hear of each drag
 * step and of a group becoming full. draggingGroups holds only the groups between their begin and
 * end drag.
 */
using System.Collections.Generic;
using TalreLin.School.Core.Tools.EntitySystem;
using TalreLin.School.Core.Tools.PlaceValueCube.Entity;
using TalreLin.School.Core.Tools.PlaceValueCube.Utilities;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace TalreLin.School.Core.Tools.PlaceValueCube.Controllers
{
    /// <summary>
    /// Dragging a cube gathers the free cubes of its place that it passes near into a group of 10^PlaceIncrement, laid out
    /// behind it; group handlers in children hear of the drag and of a full group.
    /// </summary>
    public class PlaceValueEntityGrouper : MonoBehaviour,
        PlaceValueEntityEventSystem.IBeginDragHandler,
        PlaceValueEntityEventSystem.IDragHandler,
        PlaceValueEntityEventSystem.IEndDragHandler,
        IEntityRemovalHandler<Entity.PlaceValueCube>
    {
        /// <summary>
        /// Per-place settings that Gather reads for hit distance, scale and spacing.
        /// </summary>
        [Inject] private PlaceValueEntityManager.Settings cubeSettings;

        [SerializeField] private PlaceValueEntityManager entityManager;

        [SerializeField] private int placeIncrement = 1;

        private readonly List<PlaceValueEntityGroup> draggingGroups = new List<PlaceValueEntityGroup>();

        private IBeginGroupDragHandler[] beginHandlers;
        private IDragGroupHandler[] dragHandlers;
        private IEndGroupDragHandler[] endHandlers;
        private IGroupCompleteHandler[] completeHandlers;

        public IEnumerable<PlaceValueEntityGroup> DraggingGroups => draggingGroups;

        /// <summary>
        /// Sets the capacity, 10^PlaceIncrement, of groups begun from now on; a led group of
        /// another capacity is replaced when its next drag begins.
        /// </summary>
        public int PlaceIncrement
        {
            get { return placeIncrement; }
            set { placeIncrement = value; }
        }

        private void Awake()
        {
            // GetComponentsInChildren also searches this object itself; handlers added after Awake
            // are never called.
            beginHandlers = GetComponentsInChildren<IBeginGroupDragHandler>();
            dragHandlers = GetComponentsInChildren<IDragGroupHandler>();
            endHandlers = GetComponentsInChildren<IEndGroupDragHandler>();
            completeHandlers = GetComponentsInChildren<IGroupCompleteHandler>();
        }

        public void OnBeginDrag(Entity.PlaceValueCube entity, PointerEventData data)
        {
            // The leader of a group takes its group along; any other cube leaves its group and leads a new one.
            var group = entity.group;
            // With placeIncrement 1 a group is kept only if this cube is members[0] and the group
            // has exactly 10 slots.
            if (group == null || group.members[0] != entity || group.members.Length != PlaceValueUtility.GetPow10(placeIncrement))
            {
                Leave(entity);
                group = new PlaceValueEntityGroup(entity, PlaceValueUtility.GetPow10(placeIncrement));
                // The constructor does not mark the leader, and Gather skips only grouped cubes,
                // so without this the leader could be gathered into its own group.
                entity.grouped = true;
            }

            entity.animation.StopTarget();
            group.dragging = true;
            draggingGroups.Add(group);

            foreach (var handler in beginHandlers) handler.OnBeginDragHandler(group, data);
        }

        public void OnDrag(Entity.PlaceValueCube entity, PointerEventData data)
        {
            var group = entity.group;
            // Drag events for a cube whose group has been released, or was never begun, are
            // ignored.
            if (group == null || !group.dragging)
            {
                return;
            }

            Gather(group);

            foreach (var handler in dragHandlers) handler.OnDragGroupHandler(group, data);
        }

        public void OnEndDrag(Entity.PlaceValueCube entity, PointerEventData data)
        {
            var group = entity.group;
            if (group == null || !group.dragging)
            {
                return;
            }

            // Gathers once more so that cubes reached on the last move join before the end
            // handlers run.
            Gather(group);
            group.dragging = false;
            draggingGroups.Remove(group);

            foreach (var handler in endHandlers) handler.OnEndGroupDragHandler(group, data);
        }

        /// <summary>
        /// A group that loses a member (traded up, broken, cleared) lets its other members go, so they can be gathered
        /// again.
        /// </summary>
        public void OnEntityRemoved(Entity.PlaceValueCube entity)
        {
            var group = entity.group;
            if (group != null)
            {
                foreach (var member in group.Members())
                {
                    // Only members still pointing at this group are released; the group's own
                    // array and count are left as they are.
                    if (member != entity && member.group == group)
                    {
                        member.animation.StopTarget();
                        member.grouped = false;
                        member.group = null;
                    }
                }
            }

            entity.grouped = false;
            entity.group = null;
        }

        /// <summary>
        /// Takes in the free cubes of the group's place within hit distance of the leader (the distance grows with the
        /// group) and sends each to its slot of the layout, relative to the leader.
        /// </summary>
        private void Gather(PlaceValueEntityGroup group)
        {
            var leader = group.members[0];
            var setting = cubeSettings.GetSetting(group.place);
            foreach (var entity in entityManager.GetEntities(group.place))
            {
                // A full group takes no more cubes.
                if (group.count >= group.members.Length)
                {
                    break;
                }

                // Computed inside the loop because count grows as cubes join, e.g. hitDistance 1,
                // multiplier 0.5, count 3 gives 1 × (1 + 1.5) = 2.5.
                var distance = setting.hitDistance * (1 + setting.hitDistanceMultiplier * group.count);
                // Converting to Vector2 drops z, so only the x,y distance counts.
                if (entity.grouped || Vector2.Distance(entity.transform.position, leader.transform.position) > distance)
                {
                    continue;
                }

                // Count rises before the layout slot is taken, so the first gathered cube gets
                // slot 1 and the leader keeps slot 0.
                group.members[group.count++] = entity;
                entity.grouped = true;
                entity.group = group;
                entity.animation.StartTarget(PlaceValueLayoutUtility.GetPosition(group.count, group.place, setting.scale, setting.spacing), leader.transform);

                // Fires once, on the cube that fills the last slot; the next pass then stops at
                // the capacity check.
                if (group.count == group.members.Length)
                {
                    foreach (var handler in completeHandlers) handler.OnGroupCompleteHandler(group);
                }
            }
        }

        private void Leave(Entity.PlaceValueCube entity)
        {
            var group = entity.group;
            if (group != null)
            {
                var index = System.Array.IndexOf(group.members, entity);
                if (index >= 0 && index < group.count)
                {
                    // Shifts later members down to close the gap: with count 4 and index 1, slots
                    // 2–3 move to 1–2, slot 3 is cleared and count becomes 3.
                    System.Array.Copy(group.members, index + 1, group.members, index, group.count - index - 1);
                    group.members[--group.count] = null;
                }
            }

            entity.animation.StopTarget();
            entity.group = null;
            entity.grouped = false;
        }

        public interface IGroupHandler
        {
        }

        public interface IBeginGroupDragHandler
        {
            void OnBeginDragHandler(PlaceValueEntityGroup group, PointerEventData data);
        }

        public interface IDragGroupHandler
        {
            void OnDragGroupHandler(PlaceValueEntityGroup group, PointerEventData data);
        }

        public interface IEndGroupDragHandler
        {
            void OnEndGroupDragHandler(PlaceValueEntityGroup group, PointerEventData data);
        }

        public interface IGroupCompleteHandler
        {
            void OnGroupCompleteHandler(PlaceValueEntityGroup group);
        }
    }
}
