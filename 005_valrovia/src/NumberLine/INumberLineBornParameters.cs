/*
 * Declares the limits a controller keeps the line within: optional bounds on the ten power and on
 * the origin, the start values, and an onChanged event that NumberKeyboardValidator listens to.
 * Each Born method comes in two forms, one returning the bounded value and one writing it into
 * line parameters passed by ref.
 */
using System;

namespace VALROVIA.NumberLine
{
    /// <summary>
    /// The optional limits on the ten power and the origin, and the line's start.
    /// </summary>
    public interface INumberLineBornParameters
    {
        bool BornMinMaxTenPower { get; set; }
        bool BornMinMaxValue { get; set; }
        int MinimumTenPower { get; set; }
        int MaximumTenPower { get; set; }
        double MinimumOriginPosition { get; set; }
        double MaximumOriginPosition { get; set; }
        int StartTenPower { get; set; }
        double StartPosition { get; set; }

        event Action onChanged;

        int BornTenPower(int _power);
        void BornTenPower(int _power, ref INumberLineParameters _parameters);
        double BornOriginPosition(double _originPosition, INumberLinePositionsCalculator _positionCalculator);
        void BornOriginPosition(double _originPosition, INumberLinePositionsCalculator _positionCalculator, ref INumberLineParameters _parameters);
        double GetCurrentScaleMininmumZoom(int _tenPower);
        double GetCurrentScaleMaximumZoom(int _tenPower);
        void CalculateTenPowerTransitionFromZoom(double _zoom, ref INumberLineParameters _parameters);
    }
}
