/*
 * Holds a numerator and denominator pair, shows each in its own UI Text label and raises
 * onFractionChange when the pair changes. Every mutator goes through SetFraction, so the stored
 * values, the labels and the event stay in step.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using VALROVIA.FractionTool;

namespace TalreLin.School.Activities.FractionShape_Quiz
{
    public class FractionKeyboard : MonoBehaviour, IFractionable
    {
        private int numerator = 0;
        private int denominator = 0;
        [SerializeField] private Text numeratorText;
        [SerializeField] private Text denominatorText;

        public int Numerator => numerator;

        public int Denominator => denominator;

        public event Action<int, int> onFractionChange;

        /// <summary>
        /// With _event false the values and labels still update, but onFractionChange is not
        /// raised.
        /// </summary>
        public void SetFraction(int _numerator, int _denominator, bool _event = true)
        {
            numerator = _numerator;
            denominator = _denominator;
            numeratorText.text = numerator.ToString();
            denominatorText.text = denominator.ToString();
            if (_event)
            {
                if (onFractionChange != null)
                {
                    onFractionChange(numerator, denominator);
                }
            }
        }

        public void IncrementNumerator(int _increment)
        {
            // Clamps at zero: a numerator of 2 with an increment of -5 gives Max(0, -3) = 0.
            SetFraction(Mathf.Max(0, numerator + _increment), denominator);
        }

        public void IncrementDenominator(int _increment)
        {
            // The denominator's floor is 1, so stepping down from 1 stays at 1 and never reaches
            // 0.
            SetFraction(numerator,Mathf.Max(1, denominator + _increment));
        }
        
        public void SetNumerator(string _numerator)
        {
            int num = 0;
            // Text that does not parse leaves the fraction, the labels and the listeners
            // untouched. Parsed values are passed through without the clamping the increment
            // methods apply.
            if(int.TryParse(_numerator, out num))
            {
                SetFraction(num, denominator);
            }
        }
        
        public void SetDenominator(string _denominator)
        {
            int den = 0;
            if(int.TryParse(_denominator, out den))
            {
                SetFraction(numerator, den);
            }
        }
    }
}
