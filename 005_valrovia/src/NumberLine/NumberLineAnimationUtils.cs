using System;
using System.Collections;
using UnityEngine;
using VALROVIA.Core.Math;

namespace VALROVIA.NumberLine
{
    /// <summary>
    /// Frame by frame interpolations the line's animations run as coroutines. Each ends exactly on
    /// its target value.
    /// </summary>
    public static class NumberLineAnimationUtils
    {
        /// <summary>
        /// Yields the value of each frame as a boxed float, linearly from _from to _to, the last
        /// one being _to; the caller applies it.
        /// </summary>
        public static IEnumerator Lerp(double _from, double _to, float _duration)
        {
            float time = 0;
            while (time < _duration)
            {
                time += Time.deltaTime;
                yield return (float)(_from + (_to - _from) * Mathf.Clamp01(time / _duration));
            }
            if (_duration <= 0)
            {
                yield return (float)_to;
            }
        }

        /// <summary>
        /// Eases from _from to _to over _duration, handing each frame's value to _setter.
        /// </summary>
        public static IEnumerator Lerp(float _from, float _to, float _duration, Ease _ease, Action<float> _setter)
        {
            float time = 0;
            while (time < _duration)
            {
                time += Time.deltaTime;
                _setter(Interpolation.Interpolate(_from, _to, time, _duration, _ease));
                yield return null;
            }
            _setter(_to);
        }

        /// <summary>
        /// The double version: the eased fraction is taken on floats, the value kept in double.
        /// </summary>
        public static IEnumerator Lerp(double _from, double _to, float _duration, Ease _ease, Action<double> _setter)
        {
            float time = 0;
            while (time < _duration)
            {
                time += Time.deltaTime;
                _setter(_from + (_to - _from) * Interpolation.Interpolate(0f, 1f, time, _duration, _ease));
                yield return null;
            }
            _setter(_to);
        }
    }
}
