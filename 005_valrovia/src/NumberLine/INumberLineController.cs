/*
 * Adds the line's current values to the parameter source as settable properties, together with the
 * operations that change them. These cover the origin, an animated move lasting 0.15 seconds by
 * default, zoom about a value or a screen position, the graduation step and the ten power. It also
 * exposes the line and its born limits.
 */
using UnityEngine;

namespace VALROVIA.NumberLine
{
    /// <summary>
    /// Moves and zooms the line within its born limits.
    /// </summary>
    public interface INumberLineController : INumberLineParameterController
    {
        INumberLine NumberLine { get; }
        INumberLineBornParameters NumberLineBornParameters { get; }
        int GradutationTenPower { get; set; }
        double GraduationStep { get; set; }
        double OriginPosition { get; set; }
        double LineZoom { get; set; }
        double GraduationStepZoomed { get; }

        void SetOriginPosition(double _originPosition);
        void MoveToPosition(double _targetPos, float _duration = 0.15F);
        void SetZoom(double _zoom, double _zoomOnValue);
        void SetZoom(double _zoom, Vector3 _screenPosition);
        void SetLineZoom(double _zoom);
        void SetGraduationStep(double _step);
        void SetGraduationTenPower(int _power);
    }
}
