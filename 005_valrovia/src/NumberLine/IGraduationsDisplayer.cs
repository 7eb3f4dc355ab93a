/*
 * Shows the graduations on the line and styles all of them at once. Graduations maps each point to
 * its view. InitialParameters and CurrentParameters expose the starting style and the present
 * style, and HideGraduations clears the display.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VALROVIA.NumberLine
{
    public interface IGraduationsDisplayer
    {
        Dictionary<NumberLinePoint, IGraduationView> Graduations { get; }
        IGraduationDisplayerParametersGetters InitialParameters { get; }
        IGraduationDisplayerParametersGetters CurrentParameters { get; }

        void DisplayGraduation(List<NumberLinePoint> _graduations);
        void HideGraduations();
        void SetGraduationsHeight(float _height);
        void SetGraduationsThickness(float _thickness);
        void SetGraduationsColor(Color _color);
        void SetGraduationsAlpha(float _alpha);
        void SetGraduationsTextAlpha(float _alpha);
        void SetGraduationsTextSize(float _size);
    }
}
