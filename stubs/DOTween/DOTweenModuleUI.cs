// Replacement for DOTween's UI module (DG.Tweening): the DO* shortcuts the game calls on RectTransform, Graphic (Image, Text) and CanvasGroup.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
            => Vector2Tween(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration);

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
            => Vector2Tween(target, () => target.sizeDelta, v => target.sizeDelta = v, endValue, duration);

        // A Sequence: moves to endValue in a straight line while hopping numJumps times jumpPower high.
        public static Sequence DOJumpAnchorPos(this RectTransform target, Vector2 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            var jump = new TweenerCore<Vector2, Vector2, VectorOptions>(() => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration,
                (start, end, t) =>
                {
                    // Each hop here is the parabola 4·jumpPower·h·(1−h), peaking at jumpPower when
                    // h is 0.5. DOTween builds its hops from an OutQuad yoyo loop instead.
                    float hop = t * Math.Max(1, numJumps) % 1;
                    if (t >= 1) hop = 0;
                    var position = Lerp.Vector2(start, end, t) + new Vector2(0, 4 * jumpPower * hop * (1 - hop));
                    return snapping ? new Vector2(MathF.Round(position.x), MathF.Round(position.y)) : position;
                });
            jump.target = target;
            jump.ease = Ease.Linear;
            var sequence = DOTween.Sequence().Append(jump);
            sequence.target = target;
            return sequence;
        }

        public static Tweener DOShakeAnchorPos(this RectTransform target, float duration, float strength, int vibrato = 10, float randomness = 90, bool snapping = false)
        {
            var shake = Shake.Offsets(duration, strength, vibrato, randomness, true);
            var tween = new TweenerCore<Vector2, Vector2, VectorOptions>(() => target.anchoredPosition, v => target.anchoredPosition = v, endValue: default, duration,
                (start, _, t) =>
                {
                    var position = start + Shake.At(shake, t);
                    return snapping ? new Vector2(MathF.Round(position.x), MathF.Round(position.y)) : position;
                });
            tween.target = target;
            tween.ease = Ease.Linear;
            return tween;
        }

        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Graphic target, Color endValue, float duration)
        {
            var tween = new TweenerCore<Color, Color, ColorOptions>(() => target.color, c => target.color = c, endValue, duration, Lerp.Color);
            tween.target = target;
            return tween;
        }

        // Tweens the alpha only; the colour's other channels are left as they are.
        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Graphic target, float endValue, float duration)
        {
            var tween = new TweenerCore<Color, Color, ColorOptions>(() => target.color, c =>
                {
                    var color = target.color;
                    color.a = c.a;
                    target.color = color;
                }, new Color(0, 0, 0, endValue), duration, Lerp.Color);
            tween.target = target;
            return tween;
        }

        public static TweenerCore<float, float, FloatOptions> DOFade(this CanvasGroup target, float endValue, float duration)
        {
            var tween = new TweenerCore<float, float, FloatOptions>(() => target.alpha, a => target.alpha = a, endValue, duration, Lerp.Float);
            tween.target = target;
            return tween;
        }

        static TweenerCore<Vector2, Vector2, VectorOptions> Vector2Tween(object target, DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            var tween = new TweenerCore<Vector2, Vector2, VectorOptions>(getter, setter, endValue, duration, Lerp.Vector2);
            tween.target = target;
            return tween;
        }
    }
}
