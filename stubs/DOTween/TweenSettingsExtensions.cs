// Replacement for DOTween (DG.Tweening): the settings and Sequence-building verbs the game chains on tweens.
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        // loops -1: forever.
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            // This applies even to a tween that has already started, whereas DOTween ignores
            // SetLoops once the tween has started.
            t.loops = loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            t.autoKill = autoKillOnCompletion;
            return t;
        }

        // The tween is killed when the GameObject is destroyed.
        public static T SetLink<T>(this T t, GameObject gameObject) where T : Tween
        {
            t.link = gameObject;
            t.hasLink = true;
            return t;
        }

        public static T SetTarget<T>(this T t, object target) where T : Tween
        {
            t.target = target;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onKill = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Add(s.LoopDuration, t, null);
            return s;
        }

        // Starts with the last appended or inserted item.
        public static Sequence Join(this Sequence s, Tween t)
        {
            s.Add(s.LastStart, t, null);
            return s;
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            s.Add(atPosition, t, null);
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            s.Add(s.LoopDuration, null, callback);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.AddInterval(interval);
            return s;
        }
    }

    public static class TweenExtensions
    {
        public static void Restart(this Tween t) => t.Restart();

        public static T Pause<T>(this T t) where T : Tween
        {
            t.isPlaying = false;
            return t;
        }

        public static void Kill(this Tween t, bool complete = false) => t.Kill(complete);

        // Goes to the end; a Sequence fires its inner callbacks only withCallbacks.
        public static void Complete(this Tween t, bool withCallbacks = false) => t.Complete(withCallbacks);

        public static float Duration(this Tween t, bool includeLoops = true) => includeLoops ? t.FullDuration : t.LoopDuration;

        public static bool IsPlaying(this Tween t) => !t.isKilled && t.isPlaying;

        /// <summary>
        /// A tween that completed and was then killed, as autoKill does by default, still answers
        /// true here, whereas DOTween answers false for any killed tween.
        /// </summary>
        public static bool IsComplete(this Tween t) => t.isComplete;
    }
}
