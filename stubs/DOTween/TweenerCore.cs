// Replacement for DOTween (DG.Tweening.Core): TweenerCore, a tweener of one value read by a getter and written by a setter.
using System;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T value);

    public sealed class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        readonly DOGetter<T1> getter;
        readonly DOSetter<T1> setter;
        readonly Func<T1, T2, float, T1> evaluate;
        T1 startValue;
        T2 endValue;
        bool startFixed;

        // evaluate(start, end, easedFraction) gives the value to set.
        internal TweenerCore(DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration, Func<T1, T2, float, T1> evaluate)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.evaluate = evaluate;
        }

        internal override void Begin()
        {
            if (!startFixed) startValue = getter();
        }

        internal override void Apply(float easedFraction) => setter(evaluate(startValue, endValue, easedFraction));

        // Sets new start and end values (and duration) and rewinds, without pausing.
        public override Tweener ChangeValues(object newStartValue, object newEndValue, float newDuration = -1)
        {
            startValue = (T1)newStartValue;
            endValue = (T2)newEndValue;
            startFixed = true;
            if (newDuration >= 0) duration = newDuration;
            position = 0;
            isComplete = false;
            if (!isKilled) Goto(0, false);
            return this;
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct VectorOptions { }

    public struct QuaternionOptions { }

    public struct ColorOptions { }

    public struct FloatOptions { }
}
