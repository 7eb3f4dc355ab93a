using System;
using UnityEngine;
using UnityEngine.UI;

namespace TalreLin.NumericalInput.Inputs
{
    /// <summary>
    /// A numerical input typed digit by digit and shown in its screen text, at most maxDigits long. The text is
    /// written before onValueChanged is raised, so a listener may rewrite it.
    /// </summary>
    public abstract class NumericalTextInputBase<T> : NumericalInputBase<T> where T : IComparable<T>
    {
        [SerializeField] private Text screenText;
        [SerializeField] private int maxDigits = 9;

        private string digits = "0";

        public Text ScreenText => screenText;

        public event Action<T> onValueChanged;

        protected abstract T Parse(string digits);

        /// <summary>
        /// A first digit replaces the lone "0", so there are no leading zeros.
        /// </summary>
        public void AddDigit(int digit)
        {
            if (digits.Length < maxDigits)
            {
                SetDigits(digits == "0" ? digit.ToString() : digits + digit);
            }
        }

        /// <summary>
        /// Erasing the last digit leaves "0".
        /// </summary>
        public void EraseDigit()
        {
            SetDigits(digits.Length > 1 ? digits.Substring(0, digits.Length - 1) : "0");
        }

        public override void ResetValue()
        {
            SetDigits("0");
        }

        private void SetDigits(string digits)
        {
            this.digits = digits;
            Value = Parse(digits);
            screenText.text = digits;
            onValueChanged?.Invoke(Value);
        }
    }
}
