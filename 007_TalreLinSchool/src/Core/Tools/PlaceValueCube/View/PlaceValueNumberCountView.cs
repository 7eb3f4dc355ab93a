/*
 * Shows a number as one text per place and fills a coloured label whose {n} placeholders are
 * replaced by place names. SetUpPlaceValueLabelColors builds that template for places 3 down to 0.
 * SetPlaceValueLabel then captures the template on its first call and re-substitutes every known
 * label each time. In Negative mode, the place-3 text also gets a trailing comma.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace TalreLin.School.Core.Tools.PlaceValueCube.View
{
    using global::Zenject;
    using Installers;
    
    public class PlaceValueNumberCountView : PlaceValueNumberView
    {
        private Dictionary<int, int> placeValueMap = new Dictionary<int, int>();
        private Dictionary<int, int> placeValueCarryMap = new Dictionary<int, int>();
        private Dictionary<int, string> placeValueLabelMap = new Dictionary<int, string>();

        [SerializeField] private List<Text> placeValueTexts;
        [SerializeField] private List<Text> placeLabelTexts;
        [SerializeField] private Text placeLabel;

        private string placeLabelTemplate;

        [Inject]
        private PlaceValueMode placeValueMode;

        private bool mustAddComma = true;

        public override void SetPlaceValue(int place, int value)
        {
            placeValueMap[place] = value;
            // Setting the text here clears any comma added earlier, which is why place 3 is
            // handled again below.
            placeValueTexts[place].text = value.ToString();
            
            if (placeValueMode == PlaceValueMode.Negative)
            {
                // The comma is added to place 3 on the first call of any place, and again each
                // time place 3 itself is set.
                if (place == 3 || mustAddComma)
                {
                    mustAddComma = false;
                    placeValueTexts[3].text += ",";
                }
            }
        }
        
        public override void SetPlaceValueLabel(int place, string value)
        {
            // The label's current text is captured as the template only once, so
            // SetUpPlaceValueLabelColors has to run before the first label is set.
            if (string.IsNullOrEmpty(placeLabelTemplate))
            {
                placeLabelTemplate = placeLabel.text;
            }

            placeValueLabelMap[place] = value;

            var str = placeLabelTemplate;
            // All stored labels are re-applied to the clean template each call, so earlier
            // replacements are not lost.
            foreach (var kvp in placeValueLabelMap)
            {
                str = str.Replace("{" + kvp.Key + "}", kvp.Value);
            }

            placeLabel.text = str;

            if (place < placeLabelTexts.Count)
            {
                placeLabelTexts[place].text = value;
            }
        }

        public override void SetUpPlaceValueColors()
        {
            // The loop runs over the settings count and indexes the texts by position, so the list
            // needs at least that many entries.
            int placeNumber = settings.GetSettings().Count();
            for (int i = 0; i < placeNumber; i++)
            {
                placeValueTexts[i].color = GetColor(i);
            }
        }

        public override void SetUpPlaceValueLabelColors()
        {
            StringBuilder sb = new StringBuilder();

            for (int i = 3; i >= 0; i--)
            {
                string hex = ColorUtility.ToHtmlStringRGB(GetColor(i));
                sb.Append("<color=#").Append(hex).Append(">").Append("{").Append(i).Append("}")
                    .Append("</color>");
            }
            placeLabel.text = sb.ToString();
        }
    }
    
}
