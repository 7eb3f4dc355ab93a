using System;
using System.Collections.Generic;

namespace VALROVIA.Core.Math
{
    /// <summary>
    /// Eases a value between two ends over a duration. A curve is read from the name of its Ease
    /// value (Quad, Cubic, Quint, Sine, Expo, Circ, Back, Elastic, Bounce with In, Out or InOut,
    /// whichever spelling), so the several spellings of one curve give the same result.
    /// </summary>
    public static class Interpolation
    {
        /// <summary>
        /// The value after <paramref name="_time"/> seconds of <paramref name="_duration"/>:
        /// exactly <paramref name="_from"/> at the start and exactly <paramref name="_to"/> from
        /// the end on.
        /// </summary>
        public static float Interpolate(float _from, float _to, float _time, float _duration, Ease _ease)
        {
            if (_time >= _duration)
            {
                return _to;
            }
            if (_time <= 0f)
            {
                return _from;
            }
            return GetEasingFromEnum(_ease)(_time, _from, _to - _from, _duration);
        }

        /// <summary>
        /// The curve as f(time, begin, change, duration).
        /// </summary>
        public static Func<float, float, float, float, float> GetEasingFromEnum(Ease _ease)
        {
            if (!s_Curves.TryGetValue(_ease, out Func<float, float> curve))
            {
                s_Curves[_ease] = curve = GetCurve(_ease.ToString());
            }
            return (t, b, c, d) => b + c * curve(d <= 0f ? 1f : t / d);
        }

        private static readonly Dictionary<Ease, Func<float, float>> s_Curves = new Dictionary<Ease, Func<float, float>>();

        private static readonly string[] s_Families =
        {
            "squared", "quadratic", "quad", "cubic", "quartic", "quart", "quintic", "quint", "sine",
            "exponential", "expo", "circular", "circ", "back", "elastic", "bounce"
        };

        private static Func<float, float> GetCurve(string _name)
        {
            string name = _name.ToLowerInvariant().Replace("_", "").Replace("ease", "").Replace("identity", "");
            if (name == "linear" || name == "none")
            {
                return x => x;
            }
            if (name == "oscillate")
            {
                // Swings around the end value, fading out to land on it.
                return x => 1f - (float)System.Math.Cos(x * 4.0 * System.Math.PI) * (1f - x);
            }
            if (name == "fastslow")
            {
                name = "outquad";
            }
            string family = "quad";
            foreach (var f in s_Families)
            {
                if (name.Contains(f))
                {
                    family = f;
                    name = name.Replace(f, "");
                    break;
                }
            }
            name = name.Trim('0', '1', '2', '3', '4', '5', '6', '7', '8', '9');
            Func<float, float> easeIn = GetEaseIn(family);
            if (name.Contains("inout") || name.Contains("outin") || name == "")
            {
                return x => x < 0.5f ? easeIn(2f * x) * 0.5f : 1f - easeIn(2f - 2f * x) * 0.5f;
            }
            if (name.Contains("out"))
            {
                return x => 1f - easeIn(1f - x);
            }
            return easeIn;
        }

        private static Func<float, float> GetEaseIn(string _family)
        {
            const double c1 = 1.70158;
            switch (_family)
            {
                case "cubic": return x => x * x * x;
                case "quartic":
                case "quart": return x => x * x * x * x;
                case "quintic":
                case "quint": return x => x * x * x * x * x;
                case "sine": return x => 1f - (float)System.Math.Cos(x * System.Math.PI * 0.5);
                case "exponential":
                case "expo": return x => x <= 0f ? 0f : (float)System.Math.Pow(2.0, 10.0 * x - 10.0);
                case "circular":
                case "circ": return x => 1f - (float)System.Math.Sqrt(System.Math.Max(0.0, 1.0 - x * x));
                case "back": return x => (float)((c1 + 1.0) * x * x * x - c1 * x * x);
                case "elastic":
                    return x => x <= 0f || x >= 1f ? x
                        : (float)(-System.Math.Pow(2.0, 10.0 * x - 10.0) * System.Math.Sin((10.0 * x - 10.75) * 2.0 * System.Math.PI / 3.0));
                case "bounce": return x => 1f - BounceOut(1f - x);
                default: return x => x * x;
            }
        }

        private static float BounceOut(float _x)
        {
            const float n1 = 7.5625f;
            const float d1 = 2.75f;
            if (_x < 1f / d1)
            {
                return n1 * _x * _x;
            }
            if (_x < 2f / d1)
            {
                _x -= 1.5f / d1;
                return n1 * _x * _x + 0.75f;
            }
            if (_x < 2.5f / d1)
            {
                _x -= 2.25f / d1;
                return n1 * _x * _x + 0.9375f;
            }
            _x -= 2.625f / d1;
            return n1 * _x * _x + 0.984375f;
        }
    }
}
