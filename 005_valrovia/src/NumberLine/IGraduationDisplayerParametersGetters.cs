/*
 * A read-only view of how graduations are drawn: tick height, thickness, color and alpha, and
 * label alpha and size.
 */
using UnityEngine;

namespace VALROVIA.NumberLine
{
    public interface IGraduationDisplayerParametersGetters
    {
        float GraduationsHeight { get; }
        float GraduationsThickness { get; }
        Color GraduationsColor { get; }
        float GraduationsAlpha { get; }
        float GraduationsTextAlpha { get; }
        float GraduationsTextSize { get; }
    }
}
