using UnityEngine;

namespace VALROVIA.Basket
{
    public static class BkMathFunc
    {
        /// <summary>
        /// The value of one item of a column: 1, 10, 100, ...
        /// </summary>
        public static int GetValueOfColumn(int _Column)
        {
            return Mathf.RoundToInt(Mathf.Pow(10f, _Column));
        }
    }
}
