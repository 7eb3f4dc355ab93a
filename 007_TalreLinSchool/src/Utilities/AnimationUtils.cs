using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using VALROVIA.Core.Math;

namespace TalreLin.School.Utilities
{
    /// <summary>
    /// Coroutines that ease a transform or a transparency from one value to another over a
    /// duration of game time, ending exactly on the end value.
    /// </summary>
    public static class AnimationUtils
    {
        public static IEnumerator Fade(CanvasGroup _group, float _from, float _to, float _duration, Ease _ease = Ease.Linear)
        {
            return Run(_duration, t => _group.alpha = Interpolation.Interpolate(_from, _to, t, _duration, _ease));
        }

        /// <summary>
        /// Fades the image's colour alpha; with <paramref name="_deactivateWhenHidden"/> the image
        /// object is switched off when it ends fully transparent.
        /// </summary>
        public static IEnumerator Fade(Image _image, float _from, float _to, float _duration, Ease _ease, bool _deactivateWhenHidden)
        {
            yield return Run(_duration, t =>
            {
                Color c = _image.color;
                c.a = Interpolation.Interpolate(_from, _to, t, _duration, _ease);
                _image.color = c;
            });
            if (_deactivateWhenHidden && _to <= 0f)
            {
                _image.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Scales uniformly; the y and z curves follow the x one unless given.
        /// </summary>
        public static IEnumerator Scale(Transform transform, float from, float to, float duration, Ease scaleChangeCurveX,
            Ease? scaleChangeCurveY = null, Ease? scaleChangeCurveZ = null)
        {
            Ease curveY = scaleChangeCurveY ?? scaleChangeCurveX;
            Ease curveZ = scaleChangeCurveZ ?? scaleChangeCurveX;
            return Run(duration, t => transform.localScale = new Vector3(
                Interpolation.Interpolate(from, to, t, duration, scaleChangeCurveX),
                Interpolation.Interpolate(from, to, t, duration, curveY),
                Interpolation.Interpolate(from, to, t, duration, curveZ)));
        }

        public static IEnumerator ScaleX(Transform _transform, float _from, float _to, float _duration, Ease _ease)
        {
            return Run(_duration, t =>
            {
                Vector3 s = _transform.localScale;
                s.x = Interpolation.Interpolate(_from, _to, t, _duration, _ease);
                _transform.localScale = s;
            });
        }

        public static IEnumerator ScaleY(Transform _transform, float _from, float _to, float _duration, Ease _ease)
        {
            return Run(_duration, t =>
            {
                Vector3 s = _transform.localScale;
                s.y = Interpolation.Interpolate(_from, _to, t, _duration, _ease);
                _transform.localScale = s;
            });
        }

        /// <summary>
        /// Moves the position (<paramref name="_world"/>) or the local position.
        /// </summary>
        public static IEnumerator Move(Transform _transform, Vector3 _from, Vector3 _to, float _duration, Ease _ease, bool _world = false)
        {
            return Move(_transform, _from, _to, _duration, _ease, _ease, _world);
        }

        /// <summary>
        /// Moves with one curve across (x and z) and another up and down (y).
        /// </summary>
        public static IEnumerator Move(Transform _transform, Vector3 _from, Vector3 _to, float _duration, Ease _easeX, Ease _easeY, bool _world)
        {
            return Run(_duration, t =>
            {
                var p = new Vector3(
                    Interpolation.Interpolate(_from.x, _to.x, t, _duration, _easeX),
                    Interpolation.Interpolate(_from.y, _to.y, t, _duration, _easeY),
                    Interpolation.Interpolate(_from.z, _to.z, t, _duration, _easeX));
                if (_world)
                {
                    _transform.position = p;
                }
                else
                {
                    _transform.localPosition = p;
                }
            });
        }

        /// <summary>
        /// Jolts the local position at random within the magnitude, then puts it back.
        /// </summary>
        public static IEnumerator Shake(Transform _transform, float _duration, float _magnitude)
        {
            Vector3 origin = _transform.localPosition;
            yield return Run(_duration, t => _transform.localPosition = origin + new Vector3(
                UnityEngine.Random.Range(-_magnitude, _magnitude), UnityEngine.Random.Range(-_magnitude, _magnitude), 0f));
            _transform.localPosition = origin;
        }

        /// <summary>
        /// Pulses the scale up to (1 + amplitude) times its size, <paramref name="_speed"/>
        /// radians per second, while the condition holds; then puts the scale back if asked.
        /// </summary>
        public static IEnumerator Bounce(Transform _transform, float _amplitude, float _speed, Func<bool> _while, bool _restoreScale)
        {
            Vector3 origin = _transform.localScale;
            float elapsed = 0f;
            while (_while())
            {
                _transform.localScale = origin * (1f + _amplitude * Mathf.Abs(Mathf.Sin(elapsed * _speed)));
                yield return null;
                elapsed += Time.deltaTime;
            }
            if (_restoreScale)
            {
                _transform.localScale = origin;
            }
        }

        /// <summary>
        /// Calls the step with the elapsed time every frame until the duration, then once with
        /// the duration itself.
        /// </summary>
        private static IEnumerator Run(float _duration, Action<float> _step)
        {
            float elapsed = 0f;
            while (elapsed < _duration)
            {
                _step(elapsed);
                yield return null;
                elapsed += Time.deltaTime;
            }
            _step(_duration);
        }
    }
}
