// Replacement for DOTween (DG.Tweening): the DOTween and DOVirtual entry points the game calls.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Sequence Sequence() => new Sequence();

        public static TweenerCore<Vector2, Vector2, VectorOptions> To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
            => new TweenerCore<Vector2, Vector2, VectorOptions>(getter, setter, endValue, duration, Lerp.Vector2);

        // Kills the tweens whose target is `targetOrId`; returns how many.
        public static int Kill(object targetOrId, bool complete = false)
        {
            var tweens = TweenManager.WithTarget(targetOrId);
            foreach (var tween in tweens) tween.Kill(complete);
            return tweens.Count;
        }

        public static bool IsTweening(object targetOrId) => TweenManager.WithTarget(targetOrId).Count > 0;
    }

    public static class DOVirtual
    {
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
            => new TweenerCore<float, float, FloatOptions>(() => from, value => onVirtualUpdate(value), to, duration, Lerp.Float);
    }

    internal static class Lerp
    {
        public static float Float(float a, float b, float t) => a + (b - a) * t;

        public static Vector2 Vector2(Vector2 a, Vector2 b, float t) => a + (b - a) * t;

        public static Vector3 Vector3(Vector3 a, Vector3 b, float t) => a + (b - a) * t;

        public static Color Color(Color a, Color b, float t)
            => new Color(Float(a.r, b.r, t), Float(a.g, b.g, t), Float(a.b, b.b, t), Float(a.a, b.a, t));
    }
}
