/*
 * The writable side of the graduation display settings: one setter for each inherited getter, plus
 * SetParameters to take the values from another set at once.
 */
using UnityEngine;

namespace VALROVIA.NumberLine
{
    public interface IGraduationDisplayerParameters : IGraduationDisplayerParametersGetters
    {
        void SetGraduationsAlpha(float _alpha);
        void SetGraduationsColor(Color _color);
        void SetGraduationsHeight(float _heigh);
        void SetGraduationsTextAlpha(float _alpha);
        void SetGraduationsThickness(float _thickness);
        void SetGraduationsTextSize(float _size);
        void SetParameters(IGraduationDisplayerParametersGetters _parameters);
    }
}
