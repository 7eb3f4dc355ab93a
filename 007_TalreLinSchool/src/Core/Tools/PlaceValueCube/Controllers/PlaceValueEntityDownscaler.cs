/*
 * Splits a clicked cube into cubes of a lower place and lays them out around the old cube's
 * position. They spread out, scale and fade in with staggered delays, and then the original cube
 * is destroyed. In Simple mode a click splits the cube at once. In the contextual modes each click
 * starts a coroutine tied to a quick-time button, and the split happens only if that button ends
 * in Success. ContextualChained then offers the same choice again for the new cubes. The
 * operations list is shared by all of these coroutines and decides when the interaction start and
 * end events fire.
 */
using TalreLin.CameraPerspective.Scripts;
using TalreLin.School.Core.Tools.PlaceValueCube.Entity;
using TalreLin.School.Core.Tools.PlaceValueCube.Utilities;
using TalreLin.School.Core.Tools.PlaceValueCube.View;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Core.Tools.PlaceValueCube.Controllers
{
    public class PlaceValueEntityDownscaler : MonoBehaviour, PlaceValueEntityEventSystem.IPointerClickHandler,
        IPlaceValueEntityColorModeHandler, ICancellableInteractionController
    {
        public enum Mode
        {
            Simple, Contextual, ContextualChained
        }
        [Inject]
        private PlaceValueEntityManager.Settings cubeSettings;

        [Header("Parameters")]
        [SerializeField]
        private int placeDecrement = 1;

        private PlaceValueEntityColorMode colorMode;

        private IEnumerable<IPlaceValueEntityGroupDownscaleHandler> downscaleHandlers;
        private readonly List<DownscaleOperation> operations = new List<DownscaleOperation>();

        [Header("Dependencies")]
        [SerializeField]
        private PlaceValueEntityManager entityManager;
        [SerializeField]
        private PlaceValueEntityGrouper grouper;
        [SerializeField]
        private QuickTimeButton contextualButtonPrefab;
        [SerializeField]
        private Transform contextualButtonContainer;
        [SerializeField]
        private CameraPerspective.Scripts.CameraPerspective perspectiveCamera;

        public bool IsDownscaling (Entity.PlaceValueCube entity)
        {
            // This is true while a contextual operation's group holds the cube, which stops a
            // second click from opening a duplicate operation on it.
            return operations.Any(o => o.Contains(entity));
        }

        public bool IsDownscalable(Entity.PlaceValueCube entity)
        {
            int place = entity.Place;
            return GetTargetPlace(entity) < place;
        }

        public int GetTargetPlace(Entity.PlaceValueCube entity)
        {
            int place = entity.Place;
            // Drops the place by placeDecrement but never below placeMin or above the current
            // place. For example, with decrement 1 and min 0, place 3 gives 2, while place 0 gives
            // 0, so IsDownscalable returns false.
            return Mathf.Clamp(place - placeDecrement, placeMin, place);
        }

        [SerializeField]
        private int placeMin;

        public int PlaceDecrement
        {
            get { return placeDecrement; }
            set { placeDecrement = value; }
        }

        public int PlaceMin
        {
            get { return placeMin; }
            set { placeMin = value; }
        }

        [SerializeField]
        private bool scaleAnimationReversed;
        [SerializeField]
        private Mode mode;

        private void Start()
        {
            downscaleHandlers = GetComponentsInChildren<IPlaceValueEntityGroupDownscaleHandler>();
        }

        public void OnPlaceValueEntityColorModeChanged(PlaceValueEntityColorMode colorMode)
        {
            this.colorMode = colorMode;
        }

        public void OnPointerClick(Entity.PlaceValueCube entity, UnityEngine.EventSystems.PointerEventData eventData)
        {
            // Every click cancels the pending contextual operations first, even when the component
            // is disabled or the click is then ignored.
            CancelInteraction();

            if (!enabled)
            {
                return;
            }

            // Clicks on a cube that is the first member of a group being dragged are ignored.
            // Other members of that group are not checked here.
            if (grouper.DraggingGroups.Any(g => g.members[0] == entity))
            {
                return;
            }

            if (mode == Mode.Simple)
            {
                // In Simple mode the split is synchronous, so the start and end events fire back
                // to back around it.
                OnInteractionStart?.Invoke(this);
                Downscale(entity);
                OnInteractionEnd?.Invoke(this);
            }
            else
            {
                if (IsDownscalable(entity) && !IsDownscaling(entity))
                {
                    StartCoroutine(StartDownscaleOperation(new PlaceValueEntityGroup(entity)));
                }
            }
        }

        private IEnumerator StartDownscaleOperation(PlaceValueEntityGroup group)
        {
            // The start event fires only when the first concurrent operation begins. The end event
            // fires only once the last one has been removed.
            if (operations.Count == 0 && OnInteractionStart != null)
            {
                OnInteractionStart(this);
            }

            // Each operation gets its own button instance under the container.
            var operation = new DownscaleOperation(this, group, Instantiate(contextualButtonPrefab, contextualButtonContainer), perspectiveCamera);

            operations.Add(operation);
            yield return operation.Operation();
            operations.Remove(operation);

            if (operations.Count == 0 && OnInteractionEnd != null)
            {
                OnInteractionEnd(this);
            }
        }

        public event InteractionEvent OnInteractionStart;
        public event InteractionEvent OnInteractionEnd;

        public void Downscale(Entity.PlaceValueCube entity)
        {
            // DownscaleEnumerable is lazy. Draining it here is what actually creates the cubes,
            // runs the handlers and destroys the original.
            foreach (var _ in DownscaleEnumerable(entity)) { }
        }

        public IEnumerable<Entity.PlaceValueCube> DownscaleEnumerable(Entity.PlaceValueCube entity)
        {
            int place = entity.Place;
            int target = GetTargetPlace(entity);

            if (target < place)
            {
                // Count of the sub-blocks we need to create
                int count = PlaceValueUtility.GetPow10(place - target);
                var settings = cubeSettings.GetSetting(place);
                var targetSettings = cubeSettings.GetSetting(target);
                var origin = entity.transform.position;
                // The integer casts truncate each quotient. A scale of 10 over a target scale of 1
                // gives 10 / 1 / 10 = 1, so the offset is 4.5, while equal scales give 1 / 1 / 10
                // = 0, so the offset is 0. The offset shifts the layout so that it sits around the
                // origin.
                var offset = new Vector3(
                    (int)settings.scale.x / (int)targetSettings.scale.x / 10,
                    (int)settings.scale.y / (int)targetSettings.scale.y / 10,
                    (int)settings.scale.z / (int)targetSettings.scale.z / 10
                ) * 4.5f;

                int index = 0;
                var coords = PlaceValueLayoutUtility.GetCoordinates(count, target);
                // This is the coordinate sum of the last layout index (count), which is used to
                // reverse the stagger order.
                float last = coords.x + coords.y + coords.z;

                // The created cubes are materialized once, so the loop and the downscale handlers
                // see the same array.
                var entitiesCreated = entityManager.CreateEntities(target, count).ToArray();
                foreach (var cube in entitiesCreated)
                {
                    // The index is pre-incremented, so the layout indices run from 1 to count,
                    // which matches the index used for last.
                    var coordinates = PlaceValueLayoutUtility.GetCoordinates(++index, target);
                    bool collapse = true;
                    // from is the layout position with zero spacing, so the new cubes start packed
                    // together and then glide apart to the spaced position given by to.
                    var from = origin - offset + PlaceValueLayoutUtility.GetPosition(coordinates, targetSettings.scale, Vector3.zero);
                    var to = origin - offset + PlaceValueLayoutUtility.GetPosition(coordinates, targetSettings.scale, targetSettings.spacing);
                    cube.transform.position = collapse ? from : to;

                    if (collapse)
                    {
                        // The delay grows by 0.02 s per unit of coordinate sum. Coordinates (2, 1,
                        // 0) wait 0.06 s, and when reversed they wait (last − 3) × 0.02 s.
                        float delay = cube.animation.targetDelay = !scaleAnimationReversed ? (coordinates.x + coordinates.y + coordinates.z) * 0.02f
                            : (last - (coordinates.x + coordinates.y + coordinates.z)) * 0.02f;
                        cube.animation.StartTarget(to, (delay), 0.02f, true);
                        cube.animation.StartScale(delay);
                        cube.animation.StartColor(colorMode == PlaceValueEntityColorMode.Normal ? targetSettings.color : Color.white);
                        // The cube starts in the parent place's color and fades toward the target
                        // place's color. In black-and-white mode both colors are white, so no
                        // visible fade occurs.
                        cube.SetColor(colorMode == PlaceValueEntityColorMode.Normal ? settings.color : Color.white);
                    }

                    // The cubes are handed out one at a time. If the caller stops enumerating
                    // early, the handlers never run and the original cube is not destroyed.
                    yield return cube;
                }

                // The handlers and the destruction run only after every created cube has been
                // positioned and yielded.
                foreach (var h in downscaleHandlers)
                {
                    h.PlaceValueEntityGroupDownscaled(entity, entitiesCreated);
                }

                entityManager.DestroyEntity(entity);
            }
        }

        public void CancelInteraction()
        {
            // This cancels each operation's button and detaches the group from its cubes. The
            // operations stay in the list until their coroutines finish.
            operations.ForEach(o => o.Cancel());
        }

        private class DownscaleOperation
        {
            private readonly PlaceValueEntityDownscaler downscaler;
            private readonly PlaceValueEntityGroup group;
            private readonly QuickTimeButton button;
            private readonly CameraPerspective.Scripts.CameraPerspective perspectiveCamera;

            public DownscaleOperation(PlaceValueEntityDownscaler downscaler, PlaceValueEntityGroup group, QuickTimeButton button, CameraPerspective.Scripts.CameraPerspective perspectiveCamera)
            {
                this.group = group;
                this.downscaler = downscaler;
                this.button = button;
                this.perspectiveCamera = perspectiveCamera;
            }

            public void Cancel()
            {
                button.Cancel();

                foreach (var cube in group.Members())
                {
                    cube.group = null;
                }
            }

            public void UpdatePosition()
            {
                // The button is centered on the group's 2D bounds, as computed from the camera
                // position, with the world z and then the local z flattened to 0 so it lies on the
                // container's plane.
                var squareBounds = PlaceValueLayoutUtility.CalculateBounds2D(group.Members(), group.place, perspectiveCamera.transform.position);
                var point = squareBounds.center; point.z = 0;

                button.gameObject.SetActive(true);
                button.transform.position = point;

                var position = button.transform.localPosition; position.z = 0;
                button.transform.localPosition = position;
            }

            public IEnumerator Operation()
            {
                button.Launch();

                // While the quick-time button is running, its position follows the group every
                // frame. Any end state other than Success leaves the cubes unchanged.
                while (button.State == global::TalreLin.School.Utilities.QuickTimeButton.QuickTimeState.Run)
                {
                    UpdatePosition();
                    yield return 0;
                }

                if (button.State == global::TalreLin.School.Utilities.QuickTimeButton.QuickTimeState.Success)
                {
                    var downscaled = new List<Entity.PlaceValueCube>();

                    // AddRange enumerates each lazy downscale completely, so every member is split
                    // and destroyed here.
                    foreach (var cube in group.Members()) downscaled.AddRange(downscaler.DownscaleEnumerable(cube));

                    // The new cubes all share one target place, so the first one stands in for the
                    // whole batch when deciding whether to chain.
                    if (downscaler.mode == Mode.ContextualChained && downscaler.IsDownscalable(downscaled.First()))
                    {
                        // The chained coroutine runs up to its first yield and adds itself to
                        // operations before this operation is removed, so the count never drops to
                        // zero and the end event is not fired between chained steps.
                        downscaler.StartCoroutine(downscaler.StartDownscaleOperation(new PlaceValueEntityGroup(downscaled)));
                    }
                }
            }

            public bool Contains(Entity.PlaceValueCube entity)
            {
                return group.ContainsEntity(entity);
            }
        }
    }
}
