/*
 * Static helpers that convert between screen positions, values and NumberLinePoint instances,
 * filter points by screen area, and clamp points to the origin-value limits. Screen conversions go
 * through the line's positions calculator and then snap to a ten power.
 * CreateNumberLinePointFromValue splits a number into mantissa and ten power from its text form.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VALROVIA.NumberLine
{
    public static class NumberLineUtils
    {
        public static double GetRoundedValueFromScreenPosition(INumberLine _numberline, Vector3 _screenPosition)
        {
            return GetRoundedValueFromScreenPosition(_numberline, _screenPosition, _numberline.LineParametersGetters.GradutationTenPower);
        }

        /// <summary>
        /// get _screenPosition value to GraduationTenPower ten power
        /// </summary>
        /// <param name="_numberline">the currentActive number line</param>
        /// <param name="_screenPosition">the screen position</param>
        /// <param name="_tenpower">the ten power reference</param>
        /// <returns></returns>
        public static double GetRoundedValueFromScreenPosition(INumberLine _numberline, Vector3 _screenPosition, int _tenpower)
        {
            // The calculator works in the line's current ten power; dividing by 10^_tenpower,
            // rounding and multiplying back snaps the result to a multiple of that power. For
            // example, 12.34 at -1 becomes 123.4, then 123, then 12.3. Math.Round here sends exact
            // halves to the even integer.
            var rawValue = _numberline.NumberLinePositionsCalculator.GetNumberLineValueFromPosition(_screenPosition) / Math.Pow(10, _tenpower);
            return Math.Round(rawValue) * Math.Pow(10, _tenpower);
        }

        public static NumberLinePoint GetRoundedNumberLinePointFromScreenPosition(INumberLine _numberline, Vector3 _screenPosition)
        {
            return GetRoundedNumberLinePointFromScreenPosition(_numberline, _screenPosition, _numberline.LineParametersGetters.GradutationTenPower);
        }

        public static NumberLinePoint GetRoundedNumberLinePointFromScreenPosition(INumberLine _numberline, Vector3 _screenPosition, int _tenpower)
        {
            var value = GetRoundedValueFromScreenPosition(_numberline, _screenPosition, _tenpower);
            // The quotient is rounded before the cast, so a Pow residue such as 11.999...
            // still gives the nearest integer.
            long value2 = (long)Math.Round(value / Math.Pow(10, _tenpower));
            return new NumberLinePoint(value2, _tenpower);
        }

        /// <summary>
        /// Appends to the caller's list without clearing it, so earlier contents stay.
        /// </summary>
        public static void GetGraduationsInScreen(INumberLine _numberline, List<NumberLinePoint> _graduationSource, ref List<NumberLinePoint> _graduationInScreen)
        {
            for (int i = 0; i < _graduationSource.Count; i++)
            {
                if (_numberline.IsInScreenArea(_graduationSource[i]))
                {
                    _graduationInScreen.Add(_graduationSource[i]);
                }
            }
        }

        public static NumberLinePoint CreateNumberLinePointFromValue(decimal _value)
        {
            return CreateNumberLinePointFromValue((double)_value);
        }
        public static NumberLinePoint CreateNumberLinePointFromValue(double _value)
        {
            int graudationTenPower = 0;
            long graduationRoundedValue = 0;

            // F15 gives fixed-point text with fifteen decimals; splitting on either separator
            // covers the culture's decimal mark.
            var splittedList = _value.ToString("F15").Split(new char[] { '.', ',' }, StringSplitOptions.RemoveEmptyEntries);
            var decimalValue = splittedList[0];
            var decimalString = splittedList.Length > 1 ? splittedList[1] : "";
            decimalString = decimalString.TrimEnd(new char[] { '0' });
            if (decimalString.Length > 0)
            {
                // Example: 2.5 prints as 2.500000000000000 and its trimmed decimals are 5, so the
                // point is 25 with ten power -1; a minus sign stays in the integer part, so -2.5
                // gives -25.
                graudationTenPower = -decimalString.Length;
                graduationRoundedValue = long.Parse(decimalValue + decimalString);
            }
            else
            {
                // Whole numbers move trailing zeros into the ten power: 1200 keeps 12 with ten
                // power 2. Zero trims to an empty string and stays 0 with ten power 0.
                int lenght = decimalValue.Length;
                decimalValue = decimalValue.TrimEnd(new char[] { '0' });
                if (!string.IsNullOrEmpty(decimalValue))
                {
                    graduationRoundedValue = long.Parse(decimalValue);
                    graudationTenPower = lenght - decimalValue.Length;
                }
            }

            return new NumberLinePoint(graduationRoundedValue, graudationTenPower);

        }

        public static double GetCenteredAbscissaPositionFromValue(INumberLine _numberline, double _value)
        {
            // The value is negated, so this is the origin offset that puts _value at local
            // position zero; value 5, zoomed step 3 and ten power 0 give -15.
            return (-_value * _numberline.LineParametersGetters.GraduationStepZoomed) / Math.Pow(10, _numberline.LineParametersGetters.GradutationTenPower);
        }

        public static int GetDecimalsNumber(params NumberLinePoint[] points)
        {
            // Starts at 0, so points with non-negative ten powers add no decimals and an empty
            // call returns 0; ten powers -2 and 1 give 2.
            int currentTenPower = 0;
            for (int i = 0; i < points.Length; i++)
            {
                if (points[i].TenPower < currentTenPower)
                {
                    currentTenPower = points[i].TenPower;
                }
            }
            return -currentTenPower;
        }

        public static void BornPoint(INumberLineController _numberLineController, ref NumberLinePoint _point)
        {
            BornPoint(_numberLineController.NumberLineBornParameters, ref _point);
        }

        public static void BornPoint(INumberLineBornParameters bornParameters, ref NumberLinePoint _point)
        {
            // Acts only while BornMinMaxValue is on; an out-of-range point is replaced with a new
            // point built from the limit, and an in-range point is left as it is.
            if (bornParameters.BornMinMaxValue && _point.FullValue > bornParameters.MaximumOriginPosition)
            {
                _point = CreateNumberLinePointFromValue(bornParameters.MaximumOriginPosition);
            }
            else if (bornParameters.BornMinMaxValue && _point.FullValue < bornParameters.MinimumOriginPosition)
            {
                _point = CreateNumberLinePointFromValue(bornParameters.MinimumOriginPosition);
            }
        }
    }
}
