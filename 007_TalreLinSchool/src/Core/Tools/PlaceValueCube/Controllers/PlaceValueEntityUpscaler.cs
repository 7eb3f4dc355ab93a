/*
 * Turns dragged groups of place-value cubes into next-place cubes, ten for one. While the grouper
 * marks a group as dragging, Update tints the members that make up whole tens. Dropping ten or
 * more members with an active first member starts a coroutine that shows a quick-time button over
 * the group. On success, removal handlers run, the tens are replaced by next-place cubes, and
 * addition handlers run; in Chained mode the new cubes can start another round. Pending operations
 * are listed so that a new drag or CancelInteraction cancels them all.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TalreLin.School.Core.Tools.PlaceValueCube.Entity;
using TalreLin.School.Core.Tools.PlaceValueCube.Utilities;
using TalreLin.School.Core.Tools.PlaceValueCube.View;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace TalreLin.School.Core.Tools.PlaceValueCube.Controllers
{
    using CameraPerspective = TalreLin.CameraPerspective.Scripts.CameraPerspective;
    using PlaceValueCube = TalreLin.School.Core.Tools.PlaceValueCube.Entity.PlaceValueCube;
    using QuickTimeState = TalreLin.School.Utilities.QuickTimeButton.QuickTimeState;

    /// <summary>
    /// The color mode stored through OnPlaceValueEntityColorModeChanged decides whether the tint
    /// methods use place colors or white and grey. An entity drag start from the event system
    /// cancels every pending operation.
    /// </summary>
    public class PlaceValueEntityUpscaler : MonoBehaviour,
        PlaceValueEntityGrouper.IEndGroupDragHandler,
        PlaceValueEntityGrouper.IGroupHandler,
        IPlaceValueEntityColorModeHandler,
        ICancellableInteractionController,
        PlaceValueEntityEventSystem.IBeginDragHandler
    {
        /// <summary>
        /// Per-place settings: ContainsSetting(place + 1) decides whether a group can be upscaled
        /// at all, and GetSetting gives the next place's color, scale and spacing.
        /// </summary>
        [Inject] private PlaceValueEntityManager.Settings cubeSettings;

        [SerializeField] private PlaceValueEntityGrouper grouper;

        [SerializeField] private PlaceValueEntityManager entityManager;

        [SerializeField] private AnimationCurve upscaleAnimationCurve;

        [SerializeField] private PlaceValueEntityAnimator entityAnimator;

        [SerializeField] private QuickTimeButton upscalerViewPrefab;

        [SerializeField] private Transform upscalerViewContainer;

        [SerializeField] private CameraPerspective perspectiveCamera;

        /// <summary>
        /// Seconds the tinted tens take to fade back to their original colors while the button
        /// runs, starting 0.5 s into the operation.
        /// </summary>
        [SerializeField] private float colorUpscaleDuration = 5F;

        /// <summary>
        /// Chained lets a successful upscale at once offer another for the cubes it created; Simple
        /// stops after one.
        /// </summary>
        [SerializeField] private UpscalingMode mode = UpscalingMode.Chained;

        /// <summary>
        /// Operations still waiting on their button; each is added before its coroutine waits and
        /// removed once it returns.
        /// </summary>
        private readonly List<UpscaleOperation> operations = new List<UpscaleOperation>();

        /// <summary>
        /// Filled once in Start from this object and its children; null before then, and
        /// later-added children are never included.
        /// </summary>
        private IPlaceValueEntityGroupUpscaleRemovalHandler[] upscaleRemovalHandlers;

        private IPlaceValueEntityGroupUpscaleAdditionHandler[] upscaleAdditionHandlers;

        private PlaceValueEntityColorMode colorMode;

        public IPlaceValueEntityGroupUpscaleRemovalHandler[] UpscaleRemovalHandlers => upscaleRemovalHandlers;

        public IPlaceValueEntityGroupUpscaleAdditionHandler[] UpscaleAdditionHandlers => upscaleAdditionHandlers;

        public event InteractionEvent OnInteractionStart;

        public event InteractionEvent OnInteractionEnd;


        public UpscalingMode Mode => mode;

        private void Start()
        {
            upscaleRemovalHandlers = GetComponentsInChildren<IPlaceValueEntityGroupUpscaleRemovalHandler>();
            upscaleAdditionHandlers = GetComponentsInChildren<IPlaceValueEntityGroupUpscaleAdditionHandler>();
        }

        private void Update()
        {
            // Only groups with the dragging flag are recolored, and the tint is recomputed each
            // frame from the group's current count.
            var groups = grouper.DraggingGroups;
            foreach (var group in groups)
            {
                if (group.dragging)
                {
                    UpdateUpscalingColors(group);
                }
            }
        }

        public void OnPlaceValueEntityColorModeChanged(PlaceValueEntityColorMode colorMode)
        {
            this.colorMode = colorMode;
        }

        public void OnBeginDrag(PlaceValueCube entity, PointerEventData data)
        {
            CancelInteraction();
        }

        /// <summary>
        /// Needs the component enabled, at least ten members and an active first member (First
        /// cannot fail here because count is at least ten); any other drop clears the tint that
        /// Update applied.
        /// </summary>
        public void OnEndGroupDragHandler(PlaceValueEntityGroup group, PointerEventData data)
        {
            if (enabled && group.count >= 10)
            {
                var first = group.members.First();
                if (first.active)
                {
                    StartCoroutine(StartUpscalingOperation(group));
                }
                else
                {
                    ResetUpscalingColors(group);
                }
            }
            else
            {
                ResetUpscalingColors(group);
            }
        }

        public void CancelInteraction()
        {
            // Each operation cancels its button and restores colors, but it leaves the list only
            // when its coroutine returns.
            operations.ForEach(o => o.Cancel());
        }

        /// <summary>
        /// Returns true when a setting exists one place above the first entity's place and there
        /// are at least ten entities. First throws on an empty sequence, so callers must pass at
        /// least one entity.
        /// </summary>
        public bool AreUpscalable(IEnumerable<PlaceValueCube> entities)
        {
            return cubeSettings.ContainsSetting(entities.First().Place + 1) && !(entities.Count() < 10);
        }

        /// <summary>
        /// The end event fires only after the operation's coroutine returns and the operation has
        /// been taken out of the list.
        /// </summary>
        private IEnumerator StartUpscalingOperation(PlaceValueEntityGroup group)
        {
            if (null != OnInteractionStart)
            {
                OnInteractionStart(this);
            }

            var button = Instantiate(upscalerViewPrefab, upscalerViewContainer);
            var operation = new UpscaleOperation(this, group, button, perspectiveCamera);
            operations.Add(operation);
            yield return operation.Operation();
            operations.Remove(operation);

            if (null != OnInteractionEnd)
            {
                OnInteractionEnd(this);
            }
        }

        /// <summary>
        /// Example: 23 members give remainder 3 and threshold 20. Indices 22 to 20 go back to their
        /// original color, and indices 19 to 0 pulse toward the next place's look. With fewer than
        /// ten members, or no setting for the next place, nothing changes.
        /// </summary>
        private void UpdateUpscalingColors(PlaceValueEntityGroup group)
        {
            var groupEntityCount = group.count;
            var groupPlace = group.place;
            var lastIndex = group.count - 1;
            var remainder = groupEntityCount % 10;
            var groupThresholdCount = groupEntityCount - remainder;
            var nextPlace = groupPlace + 1;

            if (groupThresholdCount > 0 && cubeSettings.ContainsSetting(nextPlace))
            {
                var nextPlaceSettings = cubeSettings.GetSetting(nextPlace);
                for (var i = lastIndex; i >= 0; i--)
                {
                    var entity = group.members[i];
                    if (i > lastIndex - remainder)
                    {
                        entity.animation.StartColor(entity.originalColor);
                    }
                    else
                    {
                        // Color mode pulses between the cube's own color and the next place's
                        // color; any other mode pulses from white to grey.
                        var from = colorMode == PlaceValueEntityColorMode.Color ? entity.originalColor : Color.white;
                        var to = colorMode == PlaceValueEntityColorMode.Color ? nextPlaceSettings.color : Color.grey;
                        entity.animation.StartColorYoyo(from, to);
                    }
                }
            }
        }

        /// <summary>
        /// Color mode restarts only members whose color differs from the original; BlackAndWhite
        /// forces white; any other mode changes nothing.
        /// </summary>
        private void ResetUpscalingColors(PlaceValueEntityGroup group)
        {
            for (int i = 0, e = group.count; i < e; i++)
            {
                var member = group.members[i];
                switch (colorMode)
                {
                    case PlaceValueEntityColorMode.Color:
                        if (member.originalColor.Equals(member.color))
                        {
                            continue;
                        }

                        member.animation.StartColor(member.originalColor);
                        break;
                    case PlaceValueEntityColorMode.BlackAndWhite:
                        if (!member.color.Equals(Color.white))
                        {
                            member.animation.StartColor(Color.white);
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Performs part of the actual operation of upscaling cubes.
        /// It first destroys the cubes that are not necessary for the new ones to be
        /// created and finally creates said new cubes one by one.
        /// </summary>
        /// <param name="group">Group containing entities to be upscaled</param>
        private IEnumerable<PlaceValueCube> UpscaleEnumerable(PlaceValueEntityGroup group)
        {
            var groupEntityCount = group.count;
            var groupPlace = group.place;
            var lastIndex = group.count - 1;
            var entitySize = group.members[0].size;
            var remainder = groupEntityCount % 10;
            var groupThresholdCount = groupEntityCount - remainder;
            var nextPlace = groupPlace + 1;

            // Ten per new cube: 23 members make 2 next-place cubes and keep 3.
            var nextPlaceCount = groupThresholdCount / 10;

            var groupMinPosition = group.members[0].transform.position;
            // Reads the tenth member, so the group must hold at least ten; the drop handler and
            // AreUpscalable both require that.
            var groupMaxPosition = group.members[9].transform.position;

            // Destroys the whole tens and only stops the target animation on leftovers so they
            // stay where they are; with no setting for the next place nothing is destroyed.
            for (var i = lastIndex; i >= 0; i--)
            {
                if (i <= lastIndex - remainder && cubeSettings.ContainsSetting(nextPlace))
                {
                    entityManager.DestroyEntity(group.members[i]);
                }
                else
                {
                    group.members[i].animation.StopTarget();
                }
            }

            if (nextPlaceCount > 0 && cubeSettings.ContainsSetting(nextPlace))
            {
                var nextPlaceSettings = cubeSettings.GetSetting(nextPlace);
                var origin = default(Vector3);
                // If the tenth member lies further along z than the first, the origin steps from
                // the first member by 4.5 times the next-place scale over the entity size over ten
                // on each axis, using integer division (scale 10 and size 1 give 1, so 4.5).
                // Otherwise the origin is the midpoint between the first and tenth members.
                if (groupMaxPosition.z > groupMinPosition.z)
                {
                    origin = groupMinPosition +
                             new Vector3
                             {
                                 x = (int)nextPlaceSettings.scale.x / (int)entitySize.x / 10,
                                 y = (int)nextPlaceSettings.scale.y / (int)entitySize.y / 10,
                                 z = (int)nextPlaceSettings.scale.z / (int)entitySize.z / 10
                             } * 4.5F;
                }
                else
                {
                    origin.x = groupMinPosition.x + (groupMaxPosition.x - groupMinPosition.x) * 0.500F;
                    origin.y = groupMinPosition.y + (groupMaxPosition.y - groupMinPosition.y) * 0.500F;
                    origin.z = groupMinPosition.z + (groupMaxPosition.z - groupMinPosition.z) * 0.500F;
                }

                var count = 1;

                foreach (var entity in entityManager.CreateEntities(nextPlace, nextPlaceCount))
                {
                    var offset = origin + PlaceValueLayoutUtility.GetPosition(count, nextPlace, nextPlaceSettings.scale, nextPlaceSettings.spacing);
                    entity.animation.StartScale(upscaleAnimationCurve, 0.000F, 0.450F);
                    entity.transform.position = offset;
                    // The method is lazy: nothing is destroyed or created until the caller
                    // enumerates, which Operation does at once by copying into a list.
                    yield return entity;
                    ++count;
                }
            }
        }

        /// <summary>
        /// Editor gizmo: draws a half-transparent blue box over the computed bounds of each group
        /// the grouper lists as dragging.
        /// </summary>
        private void OnDrawGizmos()
        {
            var groups = grouper.DraggingGroups;
            foreach (var group in groups)
            {
                var color = Color.blue;
                color.a = 0.5F;
                Gizmos.color = color;
                var bounds = PlaceValueLayoutUtility.CalculateBounds(group.Members(), group.place);
                Gizmos.DrawCube(bounds.center, bounds.size);
            }
        }

        /// <summary>
        /// One pending upscale: ties a group to the quick-time button shown over it and to the
        /// camera used to place that button.
        /// </summary>
        private class UpscaleOperation
        {
            private PlaceValueEntityUpscaler upscaler;

            private PlaceValueEntityGroup group;

            private QuickTimeButton button;

            private readonly CameraPerspective perspectiveCamera;

            public UpscaleOperation(PlaceValueEntityUpscaler upscaler, PlaceValueEntityGroup group,
                QuickTimeButton button, CameraPerspective perspectiveCamera)
            {
                this.upscaler = upscaler;
                this.group = group;
                this.button = button;
                this.perspectiveCamera = perspectiveCamera;
            }

            /// <summary>
            /// Cancels the button and sends each member whose animated color is not its original
            /// color back to the original; nothing else in the group changes.
            /// </summary>
            public void Cancel()
            {
                button.Cancel();
                var members = group.Members();
                foreach (var member in members)
                {
                    if (member.animation.color != member.originalColor)
                    {
                        member.animation.StartColor(member.originalColor);
                    }
                }
            }

            /// <summary>
            /// Updates this' button's position. This is accomplished by calculating the bounds
            /// of the group using the 2D setup of the grouping process in general.
            /// </summary>
            public void UpdatePosition()
            {
                var bounds2d =
                    PlaceValueLayoutUtility.CalculateBounds2D(group.Members(), group.place,
                        perspectiveCamera.transform.position);
                var center = bounds2d.center;
                // Depth is zeroed in world space and again in local space, which keeps the button
                // on its container's plane.
                center.z = 0F;
                button.gameObject.SetActive(true);
                button.transform.position = center;
                var localPosition = button.transform.localPosition;
                localPosition.z = 0F;
                button.transform.localPosition = localPosition;
            }


            /// <summary>
            /// Example: 23 members give currentCount 3 and index 22, so both loops cover indices 19
            /// down to 0, the twenty members that will be replaced.
            /// </summary>
            public IEnumerator Operation()
            {
                var index = group.count - 1;
                var groupCount = group.count;
                var currentCount = groupCount % 10;
                for (var i = index - currentCount; i >= 0; i--)
                {
                    var member = group.members[i];
                    member.animation.StartColor(member.animation.color, 0.500F);
                }

                var elapsed = 0F;
                var reset = true;
                button.Launch();

                // Runs once per frame while the button is in Run; on any frame where the first
                // member is inactive, Cancel is called.
                while (button.State == QuickTimeState.Run)
                {
                    if (!group.members.First().active)
                    {
                        Cancel();
                    }

                    elapsed += Time.deltaTime;
                    // Once only, after 0.5 s, the tens start fading back to their original colors
                    // over colorUpscaleDuration.
                    if (elapsed > 0.500F & reset)
                    {
                        reset = false;
                        for (int i = index - currentCount; i >= 0; i--)
                        {
                            var member = group.members[i];
                            member.animation.StartColor(member.originalColor, upscaler.colorUpscaleDuration);
                        }
                    }

                    UpdatePosition();

                    yield return 0;
                }

                // Only Success destroys or creates cubes; any other end state leaves the members
                // in place.
                if (button.State == QuickTimeState.Success)
                {
                    // Invoke handlers that wants to know about this upscale before it happens.
                    foreach (var handler in upscaler.UpscaleRemovalHandlers)
                    {
                        handler.BeforeGroupUpscaled(group);
                    }

                    // Copying into a list drives the lazy enumeration, so the tens are destroyed
                    // and the new cubes created within this one frame.
                    var upscaledGroup = new List<PlaceValueCube>(upscaler.UpscaleEnumerable(group));

                    // Invoke handlers that wants to know that this upscale happened.
                    foreach (var handler in upscaler.UpscaleAdditionHandlers)
                    {
                        handler.GroupUpscaled(upscaledGroup);
                    }

                    if (upscaler.Mode == UpscalingMode.Chained)
                    {
                        // Example: 100 units give 10 tens, which pass AreUpscalable when a
                        // hundreds setting exists, so a new button appears over them.
                        if (upscaledGroup.Count > 0 && upscaler.AreUpscalable(upscaledGroup))
                        {
                            var nextGroup = new PlaceValueEntityGroup(upscaledGroup);
                            upscaler.StartCoroutine(upscaler.StartUpscalingOperation(nextGroup));
                        }
                    }
                }
            }
        }

        public enum UpscalingMode
        {
            Simple,
            Chained
        }
    }
}
