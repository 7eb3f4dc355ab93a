/*
 * Converts between line values and local positions, each conversion taking an optional origin;
 * SetParameters supplies new line parameters.
 */
using UnityEngine;

namespace VALROVIA.NumberLine
{
    public interface INumberLinePositionsCalculator
    {
        double GetNumberLineValueFromPosition(Vector3 _position, double? _originPosition = null);
        double GetLocalAbscissaPositionFromValue(double _value, double? _originPosition = null);
        void SetParameters(INumberLineParametersGetters _parameters);
    }
}
