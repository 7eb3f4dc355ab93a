using UnityEngine;

namespace VALROVIA.NumberLine
{
    /// <summary>
    /// The line model: its current parameters, its calculators and the conversion of points to
    /// local positions.
    /// </summary>
    public interface INumberLine
    {
        INumberLineParametersGetters LineParametersGetters { get; }
        IGraduationsCalculator GraduationsCalculator { get; }
        INumberLinePositionsCalculator NumberLinePositionsCalculator { get; }

        void RegisterParameterController(INumberLineParameterController _parameterController);
        void UnRegisterParameterController(INumberLineParameterController _parameterController);
        Vector3 GetPointPosition(NumberLinePoint _point);
        double GetPointAbscissa(NumberLinePoint _point);
        bool IsInScreenArea(NumberLinePoint _point);
        bool IsInScreenArea(float xPos);
    }
}
