// Replacement for DOTween (DG.Tweening): the DO* shortcuts the game calls on Transform and components; a shortcut's target is its component.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
            => Vector3Tween(target, () => target.localScale, v => target.localScale = v, endValue, duration);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
            => target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration)
            => Vector3Tween(target, () => target.position, v => target.position = v, endValue, duration);

        // Turns each axis the short way to the end angles.
        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration)
        {
            var tween = new TweenerCore<Quaternion, Vector3, QuaternionOptions>(() => target.rotation, q => target.rotation = q, endValue, duration,
                (start, end, t) =>
                {
                    var from = start.eulerAngles;
                    return Quaternion.Euler(from + new Vector3(DeltaAngle(from.x, end.x), DeltaAngle(from.y, end.y), DeltaAngle(from.z, end.z)) * t);
                });
            tween.target = target;
            return tween;
        }

        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            var tween = new TweenerCore<Vector3, Vector3, VectorOptions>(() => target.localScale, v => target.localScale = v, punch, duration,
                (start, amount, t) =>
                {
                    float wave = MathF.Sin(t * MathF.PI * (vibrato + 1));
                    if (wave < 0) wave *= elasticity;
                    return start + amount * (wave * (1 - t));
                });
            tween.target = target;
            tween.ease = Ease.Linear;
            return tween;
        }

        public static Tweener DOShakePosition(this Transform target, float duration, float strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            var shake = Shake.Offsets(duration, strength, vibrato, randomness, fadeOut);
            var tween = new TweenerCore<Vector3, Vector3, VectorOptions>(() => target.localPosition, v => target.localPosition = v, Vector3.zero, duration,
                (start, _, t) =>
                {
                    var offset = Shake.At(shake, t);
                    var position = start + new Vector3(offset.x, offset.y, 0);
                    return snapping ? new Vector3(MathF.Round(position.x), MathF.Round(position.y), MathF.Round(position.z)) : position;
                });
            tween.target = target;
            tween.ease = Ease.Linear;
            return tween;
        }

        // Kills the tweens whose target is this component; returns how many.
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);

        static TweenerCore<Vector3, Vector3, VectorOptions> Vector3Tween(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            var tween = new TweenerCore<Vector3, Vector3, VectorOptions>(getter, setter, endValue, duration, Lerp.Vector3);
            tween.target = target;
            return tween;
        }

        static float DeltaAngle(float from, float to) => ((to - from) % 360 + 540) % 360 - 180;
    }

    // Shake offsets: one random direction per vibration, shrinking to nothing when fadeOut, ending back at the start.
    internal static class Shake
    {
        /// <summary>
        /// Seeded with 0, so every run draws the same shake directions; DOTween picks them from
        /// Unity's unseeded random generator.
        /// </summary>
        static readonly System.Random random = new System.Random(0);

        public static Vector2[] Offsets(float duration, float strength, int vibrato, float randomness, bool fadeOut)
        {
            int count = Math.Max(2, (int)(vibrato * duration));
            var offsets = new Vector2[count + 1];
            float angle = (float)(random.NextDouble() * 360);
            for (int i = 0; i < count; i++)
            {
                float size = fadeOut ? strength * (count - i) / count : strength;
                angle += 180 + (float)((random.NextDouble() * 2 - 1) * randomness);
                float radians = angle * MathF.PI / 180;
                offsets[i] = new Vector2(MathF.Cos(radians) * size, MathF.Sin(radians) * size);
            }
            offsets[0] = new Vector2(0, 0);
            return offsets;
        }

        public static Vector2 At(Vector2[] offsets, float t)
        {
            float index = t * (offsets.Length - 1);
            int i = Math.Min((int)index, offsets.Length - 2);
            return offsets[i] + (offsets[i + 1] - offsets[i]) * (index - i);
        }
    }
}
