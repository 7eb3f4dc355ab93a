/*
 * Holds animation requests for a cube on three independent channels: moving toward a target,
 * changing color and a punch scale. Each Start method raises the channel's flag and stores its
 * parameters. Each Stop method lowers the flag and resets the channel's progress. The fields are
 * internal so that other code in the assembly can read and advance them. Awake snapshots the
 * inspector's smooth time, color duration and local scale so that later calls can fall back to
 * them.
 */
namespace TalreLin.School.Core.Tools.PlaceValueCube.Entity
{
    using UnityEngine;

    [RequireComponent(typeof(PlaceValueCube))]
    public class PlaceValueEntityAnimation : MonoBehaviour
    {
        /// <summary>
        /// Replaced in Awake by the inspector value of targetSmoothTime; StopTarget restores from
        /// it.
        /// </summary>
        internal float targetSmoothTimeOriginal = 0.02f;

        [SerializeField, Header("Targetting")]
        internal bool targetting;

        [SerializeField]
        internal Vector3 target;

        [SerializeField]
        internal bool targetRelative;

        [SerializeField]
        internal Transform targetSpace;

        [SerializeField]
        internal float targetDelay;

        [SerializeField]
        internal float targetSmoothTime = 0.02f;

        [SerializeField]
        internal bool targetAutoStop;

        internal Vector3 targetVelocity;

        [SerializeField, Header("Color")]
        internal bool coloring;

        [SerializeField]
        internal bool colorYoyo = true;

        [SerializeField]
        internal Color color;

        [SerializeField]
        internal Color colorFrom;

        [SerializeField]
        internal float colorDuration = 2f;

        [SerializeField]
        internal float colorElapsed;

        [SerializeField, Header("Punch Scale")]
        internal bool scaling;

        [SerializeField]
        internal float scaleDelay;

        [SerializeField]
        internal float scaleDuration = 0.45f;

        [SerializeField]
        internal float scaleFactor = 1.3f;

        [SerializeField]
        internal bool scaleCurveShared;

        [SerializeField]
        internal AnimationCurve scaleCurve;

        internal float scaleElapsed;

        internal Vector3 scaleOriginal;

        internal float colorDurationOriginal;

        private void Awake()
        {
            scaleOriginal = transform.localScale;
            targetSmoothTimeOriginal = targetSmoothTime;
            colorDurationOriginal = colorDuration;
        }

        /// <summary>
        /// A call with a single float binds to this overload rather than the two-parameter one,
        /// because C# prefers the candidate that needs no default values. The duration is then the
        /// current scaleDuration, which may still hold an earlier call's value instead of 0.45.
        /// </summary>
        public void StartScale(float delay) => StartScale(null, delay, scaleDuration);

        public void StartScale(float delay = 0, float duration = 0.45f) => StartScale(null, delay, duration);

        public void StartScale(AnimationCurve curve, float delay = 0, float duration = 0.45f)
        {
            scaling = true;
            scaleDuration = duration;

            scaleElapsed = 0;

            scaleDelay = delay;

            scaleCurve = curve;
            // True exactly when no curve was passed, as in every call through the float-only
            // overloads.
            scaleCurveShared = scaleCurve == null;
        }

        public void StopScale()
        {
            scaling = false;
            scaleElapsed = 0;
            scaleDelay = 0;

            scaleCurve = null;
        }

        //Targetting
        public void StartTarget(Vector3 target, float delay = 0, float smoothTime = 0.02f, bool autoStop = false)
        {
            targetting = true;
            this.target = target;
            targetDelay = delay;
            targetSmoothTime = smoothTime;
            targetAutoStop = autoStop;

            // Clears the relative flag for a plain target; targetSpace is not changed here.
            targetRelative = false;
        }

        /// <summary>
        /// Same as the other overload, but marks the target as expressed in coordinateSpace.
        /// </summary>
        public void StartTarget(Vector3 target, Transform coordinateSpace, float delay = 0, float smoothTime = 0.02f, bool autoStop = false)
        {
            this.target = target;
            targetting = true;
            targetRelative = true;
            targetSpace = coordinateSpace;
            targetDelay = delay;
            targetSmoothTime = smoothTime;
            targetAutoStop = autoStop;
        }

        /// <summary>
        /// Only the flags, the space and the smooth time are reset; target and targetDelay keep
        /// their values.
        /// </summary>
        public void StopTarget()
        {
            targetting = false;
            targetRelative = false;
            targetSpace = null;
            targetSmoothTime = targetSmoothTimeOriginal;
        }

        //Coloring
        public void StartColor(Color color)
        {
            // Uses the duration captured in Awake, not a duration set by an earlier StartColor
            // call.
            StartColor(color, colorDurationOriginal);
        }

        public void StartColor(Color color, float colorDuration)
        {
            this.color = color;
            this.colorDuration = colorDuration;
            coloring = true;

            // A one-way change toward color; colorFrom is not set here.
            colorYoyo = false;
            colorElapsed = 0;
        }


        /// <summary>
        /// Back and forth between from and to; colorDuration keeps its current value.
        /// </summary>
        public void StartColorYoyo(Color from, Color to)
        {
            coloring = true;
            color = to;
            colorFrom = from;

            colorYoyo = true;
            colorElapsed = 0;
        }

        public void StopColor()
        {
            coloring = false;
            // Restores the yoyo default that the field declares.
            colorYoyo = true;
            colorElapsed = 0;
        }

        /// <summary>
        /// Stops all three channels. Unity also calls a method named Reset when the component is
        /// reset in the editor.
        /// </summary>
        public void Reset()
        {
            StopScale();
            StopTarget();
            StopColor();
        }
    }
}
