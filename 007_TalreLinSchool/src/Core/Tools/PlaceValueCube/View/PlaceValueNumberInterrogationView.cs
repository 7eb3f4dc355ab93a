/*
 * Shows one digit per place in its own Text, and shows "?" instead when the place holds more than
 * 9 or takes a carry from the place below. SetPlaceValue only stores the value and raises a flag,
 * and LateUpdate redraws at most once per frame from the stored map. Text colors and the colored
 * "?" header come from the cube settings through the base class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalreLin.AccountServices.Localization;
using TalreLin.School.Core.Tools.PlaceValueCube.Installers;
using TalreLin.School.Core.Tools.PlaceValueCube.Utilities;
using UnityEngine;
using UnityEngine.UI;
using valrovia.ViewSystem;
using Zenject;

namespace TalreLin.School.Core.Tools.PlaceValueCube.View
{
    public class PlaceValueNumberInterrogationView : PlaceValueNumberView
    {
        [SerializeField] private List<Text> placeValueTexts;
        [SerializeField] private Text placeLabel;

        private Dictionary<int, int> placeValueMap;
        private Dictionary<int, int> placeValueCarryMap;

        [Inject]
        private PlaceValueMode placeValueMode;

        private bool refresh;

        /// <summary>
        /// Both maps are created here, so SetPlaceValue relies on Awake having run first.
        /// </summary>
        private void Awake()
        {
            placeValueMap = new Dictionary<int, int>();
            placeValueCarryMap = new Dictionary<int, int>();
        }

        public override void SetPlaceValue(int place, int value)
        {
            placeValueMap[place] = value;
            refresh = true;
        }

        private void LateUpdate()
        {
            if (refresh)
                Refresh();
        }

        /// <summary>
        /// Redraws only the places between the lowest and highest stored key; places with no stored
        /// value count as 0.
        /// </summary>
        private void Refresh()
        {
            refresh = false;
            placeValueCarryMap.Clear();

            GetMinMax(out int min, out int max);

            for (int placeItr = min; placeItr <= max; placeItr++)
                placeValueCarryMap[placeItr] = 0;

            // The carry into place + 1 is (value + carry into this place) / 10, run upward from
            // min so each carry feeds the next. With {0: 12, 1: 3} the carry into place 1 is 1, so
            // both places show "?". The top place passes no carry on.
            for (int placeItr = min; placeItr <= max; placeItr++)
            {
                PlaceValueUtility.GetPow10(placeItr);

                int carryValue = 0;
                int valueUnits = 0;
                if (carryValue == 0 && placeItr >= min && placeItr < max)
                {
                    placeValueMap.TryGetValue(placeItr, out valueUnits);
                    carryValue = placeValueCarryMap[placeItr];
                    placeValueCarryMap[placeItr + 1] = (valueUnits + carryValue) / 10;
                }
            }

            for (int i = min; i <= max; i++)
            {
                int value = 0;
                placeValueMap.TryGetValue(i, out value);
                int carry = placeValueCarryMap[i];

                // Place numbers index placeValueTexts directly, so every stored place must be a
                // valid index there.
                placeValueTexts[i].text = carry > 0 || value > 9 ? "?" : value.ToString();
            }

            // In Negative mode a comma goes after the text at index 3 on the first refresh. Later
            // it is added only when place 3 is the highest, which is when that text has just been
            // rewritten.
            if (placeValueMode == PlaceValueMode.Negative)
            {
                if (mustAddComma || max == 3)
                {
                    mustAddComma = false;
                    placeValueTexts[3].text += ",";
                }
            }
        }

        /// <summary>
        /// An empty map yields min = max = 0, so Refresh still draws place 0.
        /// </summary>
        private void GetMinMax(out int min, out int max)
        {
            min = placeValueMap.Count > 0 ? int.MaxValue : 0;
            max = placeValueMap.Count > 0 ? int.MinValue : 0;
            foreach (var pair in placeValueMap)
            {
                if (pair.Key < min)
                    min = pair.Key;
                if (pair.Key > max)
                    max = pair.Key;
            }
        }

        /// <summary>
        /// This view does not show localized place labels.
        /// </summary>
        public override void SetPlaceValueLabel(int place, string value)
        {
        }

        /// <summary>
        /// Needs at least as many Texts as there are cube settings.
        /// </summary>
        public override void SetUpPlaceValueColors()
        {
            int colorCount = settings.GetSettings().Count();

            for (int i = 0; i < colorCount; i++)
                placeValueTexts[i].color = GetColor(i);
        }

        private bool mustAddComma = true;

        /// <summary>
        /// Builds four "?" in rich text, highest place first, each wrapped in a color tag holding
        /// that place's RGB hex, so the header reads from place 3 down to place 0.
        /// </summary>
        public override void SetUpPlaceValueLabelColors()
        {
            System.Text.StringBuilder stringBuilder = new();
            for (int i = 3; i >= 0; i--)
            {
                String hexColor = ColorUtility.ToHtmlStringRGB(GetColor(i));
                stringBuilder.Append("<color=#").Append(hexColor).Append(">")
                    .Append("?</color>");
            }

            placeLabel.text = stringBuilder.ToString();
        }
    }
}
