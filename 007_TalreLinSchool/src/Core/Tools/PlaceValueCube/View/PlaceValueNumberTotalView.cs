/*
 * Shows the whole number as the sum of value × 10^place over every place set so far, recomputed on
 * each call. {0: 4, 1: 2, 2: 1} shows 124, and a value at place -1 adds tenths.
 */
using System.Collections.Generic;
using TalreLin.School.Core.Tools.PlaceValueCube.Utilities;
using UnityEngine;
using UnityEngine.UI;
using valrovia.ViewSystem;

namespace TalreLin.School.Core.Tools.PlaceValueCube.View
{
    public class PlaceValueNumberTotalView : PlaceValueNumberView
    {
        [SerializeField] private Text text;
        private Dictionary<int, int> placeValueMap = new Dictionary<int, int>();

        public override void SetPlaceValue(int place, int value)
        {
            placeValueMap[place] = value;

            float total = 0;
            foreach (var t in placeValueMap)
            {
                total += PlaceValueUtility.GetPlaceValueUnits(t.Value, t.Key);
            }

            text.text = total.ToString();
        }

        public override void SetPlaceValueLabel(int place, string value)
        {
        }
    }
}
