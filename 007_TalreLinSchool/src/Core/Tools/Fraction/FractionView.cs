/*
 * Writes a numerator and a denominator as integer text into two UI labels, unreduced.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalreLin.School.Core.Tools.Fraction
{
    /// <summary>
    /// Shows a fraction: its numerator over its denominator.
    /// </summary>
    public class FractionView : MonoBehaviour
    {
        [SerializeField]
        private Text numeratorText;
        [SerializeField]
        private Text denominatorText;

        /// <summary>
        /// Values are shown as given: 2 and 4 appear as 2 over 4, and a zero denominator shows as
        /// 0.
        /// </summary>
        public void SetFraction(int numerator, int denominator)
        {
            numeratorText.text = numerator.ToString();
            denominatorText.text = denominator.ToString();
        }
    }
}
