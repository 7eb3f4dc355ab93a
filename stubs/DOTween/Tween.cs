// Replacement for DOTween (DG.Tweening): Tween and Tweener, frame-driven over game time by TweenManager.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate void TweenCallback<in T>(T value);

    public abstract class Tween
    {
        // Frame steps don't add up exactly (60 x 1/60 s < 1 s in floats): ends and callbacks this close count as reached.
        internal const float TimeEpsilon = 1e-4f;

        public float timeScale = 1;
        public TweenCallback onKill;

        internal TweenCallback onComplete, onUpdate;
        internal object target;
        internal GameObject link;
        internal bool hasLink;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal bool autoKill = true, isPlaying = true, isComplete, isKilled;
        internal Sequence owner;
        internal float position;
        internal float bornAt;
        bool started;

        internal Tween()
        {
            TweenManager.Add(this);
        }

        internal abstract float LoopDuration { get; }

        internal float FullDuration => loops < 0 ? float.PositiveInfinity : LoopDuration * loops;

        // Captures the start values (once, the first time the tween is rendered).
        internal virtual void Begin() { }

        // Renders the tween at `time` inside one loop.
        internal abstract void Render(float loopTime, bool withCallbacks);

        // Renders the tween at `time` over all its loops (Yoyo loops play backwards).
        internal void Goto(float time, bool withCallbacks)
        {
            if (!started)
            {
                started = true;
                Begin();
            }
            float loop = LoopDuration;
            float local = time;
            if (loop > 0 && loops != 1)
            {
                int index = Math.Min((int)(time / loop), loops < 0 ? int.MaxValue : loops - 1);
                local = time - index * loop;
                if (loopType == LoopType.Yoyo && index % 2 == 1) local = loop - local;
            }
            Render(Math.Clamp(local, 0, loop), withCallbacks);
        }

        internal bool Started => started;

        internal void Tick(float deltaTime)
        {
            if ((hasLink && link == null) || (target is UnityEngine.Object unityTarget && unityTarget == null))
            {
                Kill(false);
                return;
            }
            if (!isPlaying || isComplete || bornAt == Time.time) return;
            position += deltaTime * timeScale;
            if (position > FullDuration - TimeEpsilon) position = FullDuration;
            Goto(position, true);
            Invoke(onUpdate);
            if (position >= FullDuration) Finish();
        }

        internal void Finish()
        {
            isComplete = true;
            isPlaying = false;
            Invoke(onComplete);
            if (autoKill) Kill(false);
        }

        internal void Complete(bool withCallbacks)
        {
            if (isKilled || isComplete || owner != null || loops < 0) return;
            position = FullDuration;
            Goto(position, withCallbacks);
            Finish();
        }

        internal void Kill(bool complete)
        {
            if (isKilled || owner != null) return;
            if (complete) Complete(true);
            if (isKilled) return;
            MarkKilled();
            Invoke(onKill);
        }

        internal virtual void MarkKilled()
        {
            isKilled = true;
            isPlaying = false;
            TweenManager.Remove(this);
        }

        internal virtual void Restart()
        {
            if (isKilled) return;
            position = 0;
            isComplete = false;
            isPlaying = true;
            Goto(0, true);
        }

        internal static void Invoke(TweenCallback callback)
        {
            if (callback == null) return;
            try
            {
                callback();
            }
            catch (Exception e)
            {
                // A throwing callback is always caught and logged here. DOTween catches callback
                // errors only in its safe mode.
                Debug.LogException(e);
            }
        }
    }

    public abstract class Tweener : Tween
    {
        internal float duration;

        internal override float LoopDuration => duration;

        public abstract Tweener ChangeValues(object newStartValue, object newEndValue, float newDuration = -1);

        internal override void Render(float loopTime, bool withCallbacks)
        {
            Apply(EaseCurve.Evaluate(ease, duration > 0 ? loopTime / duration : 1));
        }

        internal abstract void Apply(float easedFraction);
    }
}
