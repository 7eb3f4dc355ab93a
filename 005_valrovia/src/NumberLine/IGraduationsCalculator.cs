/*
 * Fills the caller's list with the on-screen graduations for the given line parameters, and tests
 * positions against that area.
 */
using System.Collections.Generic;

namespace VALROVIA.NumberLine
{
    public interface IGraduationsCalculator
    {
        void GetScreenGraduations(INumberLineParametersGetters _lineParameters, ref List<NumberLinePoint> _graduationsInfo);
        bool AreaContainPointPosition(double _pointPosition);
    }
}
