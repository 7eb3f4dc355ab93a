// Replacement for DOTween (DG.Tweening): Sequence, a timeline of nested tweens, callbacks and intervals.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        struct Item
        {
            public float at;
            public Tween tween;
            public TweenCallback callback;
        }

        readonly List<Item> items = new List<Item>();
        float lastStart, intervalEnd, rendered = -1;

        internal Sequence() { }

        // Also an instance method: ExpressionViewHistoryController calls it without importing DG.Tweening.
        public Sequence OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        internal override float LoopDuration
        {
            get
            {
                float end = intervalEnd;
                foreach (var item in items) end = Math.Max(end, item.at + (item.tween?.FullDuration ?? 0));
                return end;
            }
        }

        internal void Add(float at, Tween tween, TweenCallback callback)
        {
            if (tween != null)
            {
                if (tween.isKilled || tween.owner != null) return;
                tween.owner = this;
                TweenManager.Remove(tween);
            }
            lastStart = at;
            int index = items.FindLastIndex(i => i.at <= at) + 1;
            items.Insert(index, new Item { at = at, tween = tween, callback = callback });
        }

        internal void AddInterval(float interval) => intervalEnd = LoopDuration + interval;

        internal float LastStart => lastStart;

        internal override void Render(float loopTime, bool withCallbacks)
        {
            foreach (var item in items)
            {
                if (item.callback != null)
                {
                    if (withCallbacks && rendered + TimeEpsilon < item.at && item.at <= loopTime + TimeEpsilon) Invoke(item.callback);
                    continue;
                }
                var tween = item.tween;
                float local = loopTime - item.at;
                if (local < 0)
                {
                    if (tween.Started) tween.Goto(0, withCallbacks);
                    continue;
                }
                tween.Goto(Math.Min(local, tween.FullDuration), withCallbacks);
                if (local >= tween.FullDuration && !tween.isComplete)
                {
                    tween.isComplete = true;
                    Invoke(tween.onComplete);
                }
            }
            rendered = loopTime;
        }

        internal override void Restart()
        {
            if (isKilled) return;
            rendered = -1;
            foreach (var item in items)
                if (item.tween != null) item.tween.isComplete = false;
            base.Restart();
        }

        internal override void MarkKilled()
        {
            base.MarkKilled();
            foreach (var item in items)
                if (item.tween != null) item.tween.isKilled = true;
        }
    }
}
