/*
 * Base for draggable scene objects that carry an integer Value and sit on at most one
 * GroupingPlatform at a time. Subclasses supply the value, the scene lifecycle hooks, overlap
 * testing and travel toward a platform. The base keeps the platform link in step with that
 * platform model's entity list through AddToPlatform and RemoveFromPlatform. Drag listeners
 * subscribe to the three public events, which carry the entity itself.
 */
using TalreLin.School.Activities.GroupingMachine_Sandbox.Scripts.View;
using UnityEngine;
using UnityEngine.Events;
using Zenject;

namespace TalreLin.School.Activities.GroupingMachine_Sandbox.Scripts.Entity
{
    public class GroupableEntityEvent : UnityEvent<GroupableEntity> { }

    public abstract class GroupableEntity : MonoBehaviour
    {
        public GroupableEntityEvent DragStart = new GroupableEntityEvent();
        public GroupableEntityEvent Drag = new GroupableEntityEvent();
        public GroupableEntityEvent DragEnd = new GroupableEntityEvent();

        protected Vector3 bottomAnchorOffset = Vector3.zero;
        private GroupingPlatform platform = null;
        protected bool isDragged = false;
        protected bool isTravelingTowardsPlaform;

        public abstract int Value { get; }

        public abstract void Init();

        public abstract void OnAddedToScene();

        public abstract void OnRemovedFromScene();

        public GroupingPlatform Platform
        {
            get
            {
                return platform;
            }
            set
            {
                platform = value;
            }
        }

        public virtual bool IsDragged
        {
            get
            {
                return isDragged;
            }
            set
            {
                isDragged = value;
            }
        }

        public bool IsTravelingTowardsPlaform
        {
            get
            {
                return isTravelingTowardsPlaform;
            }
        }

        public Vector3 BottomAnchorOffset
        {
            get
            {
                return bottomAnchorOffset;
            }
            set
            {
                bottomAnchorOffset = value;
            }
        }
        
        /// <summary>
        /// Detaches from the current platform's model first, so the entity is never counted on two
        /// platforms; each model call recomputes that platform's value. Adding the entity again to
        /// the same platform removes it and then adds it back. newPlatform must not be null, since
        /// its model is used directly.
        /// </summary>
        public virtual void AddToPlatform(GroupingPlatform newPlatform)
        {
            if (platform != null)
            {
                platform.Model.RemoveEntity(this);
            }
            platform = newPlatform;
            newPlatform.Model.AddEntity(this);
        }

        /// <summary>
        /// Uses Unity's object truthiness, so a destroyed platform counts as no platform and its
        /// model is left untouched. With no platform set, this does nothing.
        /// </summary>
        public virtual void RemoveFromPlatform()
        {
            if (platform)
            {
                platform.Model.RemoveEntity(this);
                platform = null;
            }
        }

        public abstract bool Overlaps(Rect bounds);

        public abstract void TravelToPlatform(GroupingPlatform platform);
    }
}
