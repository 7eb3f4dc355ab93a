using UnityEngine;
using UnityEngine.UI;

namespace VALROVIA.FractionTool
{
    /// <summary>
    /// A fraction display linked to one shape: it shows the shape's fraction as it changes.
    /// </summary>
    public class FractionController : MonoBehaviour
    {
        [SerializeField] private Text numeratorText;
        [SerializeField] private Text denominatorText;

        private IFraction fractionable;

        public IFraction Fractionable => fractionable;

        /// <summary>
        /// Null unlinks it; the display then stays empty.
        /// </summary>
        public void SetFractionable(IFraction _fractionable)
        {
            if (fractionable != null)
            {
                fractionable.onFractionChange -= Show;
            }
            fractionable = _fractionable;
            if (fractionable != null)
            {
                fractionable.onFractionChange += Show;
                Show(fractionable.Numerator, fractionable.Denominator);
            }
            else
            {
                numeratorText.text = "";
                denominatorText.text = "";
            }
        }

        private void Show(int _numerator, int _denominator)
        {
            numeratorText.text = _numerator.ToString();
            denominatorText.text = _denominator.ToString();
        }
    }
}
