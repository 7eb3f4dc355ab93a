// Replacement for DOTween (DG.Tweening): the tween update loop, run by the stand-in engine's frame loop (EngineLoop.PostUpdate).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    internal static class TweenManager
    {
        static readonly List<Tween> active = new List<Tween>();
        static float lastTime;

        static TweenManager()
        {
            EngineLoop.PostUpdate += Update;
        }

        public static void Add(Tween tween)
        {
            DropOnWorldReset();
            tween.bornAt = Time.time;
            active.Add(tween);
        }

        public static void Remove(Tween tween) => active.Remove(tween);

        // Top-level live tweens whose target is `target`.
        public static List<Tween> WithTarget(object target) => active.FindAll(t => !t.isKilled && Equals(t.target, target));

        // A tween starts moving on the frame after the one that created it.
        static void Update()
        {
            DropOnWorldReset();
            float deltaTime = Time.deltaTime;
            foreach (var tween in active.ToArray())
            {
                if (tween.isKilled || tween.owner != null) continue;
                try
                {
                    tween.Tick(deltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        // EngineLoop.Reset() sets the time back: the dropped world's tweens are dropped too, without callbacks.
        static void DropOnWorldReset()
        {
            if (Time.time < lastTime) active.Clear();
            lastTime = Time.time;
        }
    }
}
