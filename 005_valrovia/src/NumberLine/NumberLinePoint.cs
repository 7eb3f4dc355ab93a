/*
 * Stores a number line value as a mantissa and a power of ten, so 25 with -1 stands for 2.5.
 * FullValue rebuilds the number on each read. Equality compares points across different ten
 * powers, and AddNumber changes the mantissa while keeping the ten power.
 */
using System;
using UnityEngine;

namespace VALROVIA.NumberLine
{
    [Serializable]
    public class NumberLinePoint : IComparable, IEquatable<NumberLinePoint>
    {

        /// <summary>
        /// Not marked SerializeField, unlike tenPower, so Unity serialization keeps only the ten
        /// power.
        /// </summary>
        double value = 0;
        [SerializeField] int tenPower = 0;

        public bool isLocked = false;

        public double Value => value;

        public int TenPower => tenPower;

        public double FullValue => CalculateFullValue();

        public decimal DecimalValue => (decimal)CalculateFullValue();

        public NumberLinePoint(double _value, int _tenPower)
        {
            this.value = _value;
            this.tenPower = _tenPower;

        }

        public void AddNumber(double number)
        {
            var calculValue = CalculateFullValue() + number;
            // Example: 25 at -1 plus 0.3 gives a full value of 2.8 and a mantissa of about 28; the
            // result is not rounded, so the mantissa can become fractional.
            value = calculValue / Math.Pow(10, TenPower);
        }

        private double CalculateFullValue()
        {
            // Rounds to as many decimals as the negative ten power implies, trimming Pow residue:
            // 25 × 10^-1 yields 2.5 with one decimal. Positive powers round to whole numbers.
            int div = tenPower < 0 ? -tenPower : 0;
            return Math.Round((value * Math.Pow(10, tenPower)), div);
        }

        public override bool Equals(object _value)
        {
            if (_value == null)
            {
                return false;
            }

            if (this == _value)
            {
                return true;
            }
            if (_value.GetType() != this.GetType())
            {
                return false;
            }

            return IsEqual((NumberLinePoint)_value);
        }

        public bool Equals(NumberLinePoint _graduationInfo)
        {
            if (_graduationInfo == null)
            {
                return false;
            }

            if (this == _graduationInfo)
            {
                return true;
            }

            return IsEqual(_graduationInfo);
        }

        private bool IsEqual(NumberLinePoint _graduationInfo)
        {
            // Scales the mantissa that has the larger ten power up to the other's scale: 3 at
            // power 1 against 30 at power 0 becomes 30 against 30, so the points are equal.
            var diffTenPower = tenPower - _graduationInfo.tenPower;
            double value1 = value;
            double value2 = _graduationInfo.value;

            if (diffTenPower > 0)
            {
                value1 *= (int)Math.Round(Math.Pow(10, diffTenPower));
            }
            else if (diffTenPower < 0)
            {
                value2 *= (int)Math.Round(Math.Pow(10, -diffTenPower));
            }

            return value1 == value2;
        }

        /// <summary>
        /// Throws ArgumentException on null or on an argument that is not a point; ordering uses
        /// the stored mantissa only.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null)
            {
                throw new ArgumentException("GraduationInfo.CompareTo : Object to compare is null");
            }

            NumberLinePoint _graduationInfo = obj as NumberLinePoint;
            if (_graduationInfo == null)
            {
                throw new ArgumentException("GraduationInfo.CompareTo : Object is not a GraduationInfo");
            }

            return value.CompareTo(_graduationInfo.value);
        }

        public override string ToString()
        {
            return "\tValue : " + value.ToString() + "\n\tTenPower : " + tenPower.ToString() + "\n\tFullValue : " + FullValue.ToString();
        }
    }
}
