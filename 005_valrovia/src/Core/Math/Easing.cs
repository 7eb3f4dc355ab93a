namespace VALROVIA.Core.Math
{
    /// <summary>
    /// Named easing curves, each as f(time, from, to, duration).
    /// </summary>
    public static class Easing
    {
        /// <summary>
        /// Quadratic ease in and out from <paramref name="_from"/> to <paramref name="_to"/>.
        /// </summary>
        public static float QuadInOut(float _time, float _from, float _to, float _duration)
        {
            return Interpolation.Interpolate(_from, _to, _time, _duration, Ease.InOutQuad);
        }
    }
}
