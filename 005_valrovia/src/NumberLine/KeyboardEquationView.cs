/*
 * Shows a one-line equation above the number keyboard, with either the added amount or the result
 * replaced by a placeholder. It opens and closes by tweening its vertical scale. RefreshPosition
 * has to be called again whenever the keyboard moves, or the view stays where it was.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace VALROVIA.NumberLine
{
    public class KeyboardEquationView : MonoBehaviour
    {
        [SerializeField] private RectTransform keyboardRectTransform;
        [SerializeField] private string hideValue = "?";
        [SerializeField] private Text textEquation;

        private RectTransform rectTransform;

        private void Awake()
        {
            rectTransform = GetComponent<RectTransform>();
            // Starts flattened to zero height, so it stays invisible until Show(true).
            transform.localScale = new Vector3(1, 0);
        }

        public void Show(bool show)
        {
            if (show)
            {
                // Opening bounces to full scale over 0.3 seconds; closing flattens back to zero
                // height in 0.15 seconds.
                transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBounce);
            }
            else
            {
                transform.DOScale(new Vector3(1, 0), 0.15f);
            }
        }

        public void SetEquation(decimal originValue, decimal addValue, decimal result, bool isSplinePoint)
        {
            string sign = addValue > 0 ? "+" : "-";
            // A spline point hides the added amount and shows the result; any other case does the
            // reverse. Origin 3, add -2, result 1 gives "3 - 2 = ?" or, as a spline point, "3 - ?
            // = 1". An addValue of zero takes the minus sign.
            string text = string.Format("{0} {1} {2}", originValue, sign, isSplinePoint ? hideValue : Math.Abs(addValue).ToString());
            text += " = " + (!isSplinePoint ? hideValue : result.ToString());
            textEquation.text = text;
        }

        public void RefreshPosition()
        {
            // Sits half the keyboard's height, less 2 units, above the keyboard's anchored
            // position; a keyboard 200 high gives an offset of 98.
            rectTransform.anchoredPosition = keyboardRectTransform.anchoredPosition + new Vector2(0, keyboardRectTransform.sizeDelta.y / 2 - 2);
        }
    }
}
