using TalreLin.School.Core.Tools.EntitySystem;
using TalreLin.School.Core.Tools.PlaceValueCube.Entity;
using UnityEngine;

namespace TalreLin.School.Core.Tools.PlaceValueCube.Controllers
{
    /// <summary>
    /// A plug & play animator for place-value entities.
    /// </summary>
    public class PlaceValueEntityAnimator : MonoBehaviour, IEntityRemovalHandler<Entity.PlaceValueCube>
    {
        // > Dependencies
        [SerializeField]
        private PlaceValueEntityManager manager;

        // > Parameters
        [SerializeField]
        private float colorOffset;
        [SerializeField]
        private float colorYoyoSpeed = 5f;

        /// <summary>
        /// Used for scaling operations, if you plan on re-using the same curve to facilitate lookups and avoid memory overhead.
        /// </summary>
        [SerializeField]
        private AnimationCurve scaleCurve;

        public void OnEntityRemoved(Entity.PlaceValueCube entity)
        {
            // A removed entity may be pooled and reused, so any running position, colour or scale
            // animation is cleared here and cannot resume on a later block.
            entity.animation.Reset();
        }

        private void Update()
        {
            float dt = Time.deltaTime;

            // Iterate on all place-values, in ascending order
            for (int place = 0; place <= 3; place++)
            {
                // Places 0 to 3 are visited in ascending order, so entities at a place above 3 are
                // never animated here.
                var entities = manager.GetEntities(place);
                foreach (var entity in entities)
                {
                    var animation = entity.animation;

                    // Position animation
                    if (animation.targetting)
                    {
                        var target = animation.target;
                        var velocity = animation.targetVelocity;
                        float time = animation.targetSmoothTime;

                        var transform = entity.transform;
                        if (animation.targetDelay > 0f)
                        {
                            // Delay counts down with frame time. Once it reaches or passes zero,
                            // the next frame clamps it to zero and the movement begins.
                            animation.targetDelay -= Time.deltaTime;
                        }
                        else
                        {
                            animation.targetDelay = 0f;

                            if (animation.targetRelative)
                            {
                                // Relative targets are re-based on targetSpace every frame, so the
                                // entity follows that transform if it moves during the animation.
                                target = animation.targetSpace.position + target;
                            }

                            var smoothed = transform.position = Vector3.SmoothDamp(transform.position, target, ref velocity, time);
                            // SmoothDamp's velocity is stored back on the entity, because each
                            // frame continues the previous frame's motion.
                            animation.targetVelocity = velocity;

                            // SmoothDamp's mathematical guarantees requires a minimum convergence, which doesn't satisfy for small displacements
                            if (animation.targetAutoStop && Vector3.Distance(smoothed, target) < 0.002f)
                            {
                                animation.StopTarget();
                            }
                        }
                    }

                    // Color animation
                    if (animation.coloring)
                    {
                        var target = new Color();
                        if (animation.colorYoyo)
                        {
                            // Yoyo colour never ends by itself. It swings between colorFrom and
                            // color at a rate set by colorYoyoSpeed, driven by absolute time
                            // rather than elapsed time.
                            target = Color.Lerp(animation.colorFrom, animation.color, Mathf.Abs(Mathf.Sin(Time.time * colorYoyoSpeed)));
                        }
                        else
                        {
                            // Timer increment
                            animation.colorElapsed += dt;
                            // We clamp color value between 0 and 1
                            float value = Mathf.Clamp01(animation.colorElapsed / animation.colorDuration);

                            // This lerps from the current colour, not a fixed start, so the blend
                            // eases in. With a colorDuration of 0 the value becomes 1 at once,
                            // because a positive or infinite ratio clamps to 1.
                            target = Color.Lerp(entity.Color, animation.color, value);

                            // This exact comparison is reliable because Clamp01 returns exactly 1
                            // once elapsed reaches or passes the duration.
                            if (value == 1f)
                            {
                                animation.coloring = false;
                                animation.colorElapsed = 0f;
                            }
                        }
                        entity.SetColor(target);
                    }

                    // Scale animation
                    if (animation.scaling)
                    {
                        if (animation.scaleDelay > 0f)
                        {
                            // Scale has its own delay, separate from the position delay, although
                            // the downscaler gives both the same value.
                            animation.scaleDelay -= Time.deltaTime;
                        }
                        else
                        {
                            animation.scaleDelay = 0f;

                            // Timer increment
                            animation.scaleElapsed += dt;
                            // We clamp value between 0 and 1
                            float value = Mathf.Clamp01(animation.scaleElapsed / animation.scaleDuration);

                            // We use the bool animator.scaleCurveShared to chose which is your curve :
                            // either the temporary curve stored inside the entity animator, either the one here (only one curve shared by all entities)
                            AnimationCurve curve = animation.scaleCurveShared ? scaleCurve : animation.scaleCurve;

                            // We apply the scale to the entity
                            entity.transform.localScale = animation.scaleOriginal * curve.Evaluate(value);

                            // When the animation is finished, we set the scaling bool to false so it will not loop anymore in the Update
                            if (value == 1f)
                            {
                                animation.scaling = false;

                                // We free up the temporary curve from the memory
                                animation.scaleCurve = null;
                            }
                        }
                    }
                }
            }
        }
    }
}
