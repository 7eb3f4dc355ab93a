/*
 * Shows a number as a coloured sum of its place parts, for example hundreds + tens + units. On
 * Start, a composite format string is built once with one item per place, highest place first.
 * SetPlaceValue only stores the value and sets a flag. LateUpdate then formats the string once per
 * frame, whatever the number of changes. Negative mode writes places as decimal fractions instead
 * of zero-padded integers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TalreLin.School.Core.Tools.PlaceValueCube.Utilities;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

namespace TalreLin.School.Core.Tools.PlaceValueCube.View
{
    using global::Zenject;
    using Installers;
        
    public class PlaceValueNumberDecomposedView : PlaceValueNumberView
    {
        private Dictionary<int, int> placeValueMap = new Dictionary<int, int>();
        private StringBuilder outputBuilder = null;
        private bool dirty = false;
        private object[] outputParams = null;

        private Dictionary<int, string> placeValueLabelMap = new Dictionary<int, string>();
        [Inject] private PlaceValueMode placeValueMode;
        
        [SerializeField] private Text text;
        [SerializeField] private List<Text> placeLabelTexts;
        [SerializeField] private Text placeLabel;
        private string placeLabelTemplate;
        private int placeNumber;

        public override void Start()
        {
            base.Start();
            InitializeOutput();
        }

        private void InitializeOutput()
        {
            outputBuilder = new StringBuilder();
            // The parameter array holds one slot per place setting, and the format's item indexes
            // rely on this.
            outputParams = new object[settings.GetSettings().Count()];

            int index = 0;
            placeNumber = settings.GetSettings().Count();
            // The descending place order here must match the order in Refresh, so item index i and
            // parameter slot i refer to the same place.
            foreach (var place in settings.GetSettings().OrderByDescending(s => s.place))
            {
                string hex = ColorUtility.ToHtmlStringRGB(place.color);
                int placeNumbers = place.place;
                int placeValue = placeNumbers + 1;

                if (placeValueMode == PlaceValueMode.Negative)
                {
                    // The decimal count is the distance from the top place. With four places,
                    // place 3 gives {0}, place 2 gives {1:0.0}, place 1 gives {2:0.00} and place 0
                    // gives {3:0.000}.
                    placeValue = placeNumber - (placeNumbers + 1);
                    outputBuilder.Append("<color=#").Append(hex).Append(">")
                        .Append("{")
                        .Append(index);
                    for (int i = 0; i < placeValue; i++)
                    {
                        // The first pass adds "0.0" and each later pass adds another zero, giving
                        // placeValue digits after the point.
                        if (i == 0) outputBuilder.Append(":0.0");
                        else outputBuilder.Append("0");
                    }

                    outputBuilder.Append("}</color>");
                }
                else
                {
                    // D pads the integer with zeros to place + 1 digits, so place 2 becomes {0:D3}
                    // and 4 is shown as 004.
                    outputBuilder.Append("<color=#").Append(hex).Append(">")
                        .Append("{")
                        .Append(index)
                        .Append(":D").Append(placeValue).Append("}")
                        .Append("</color>");
                }
                

                // A plus sign follows every place above 0, so no sign trails the last term when
                // the lowest place is 0.
                if (placeNumbers > 0)
                {
                    outputBuilder.Append(" + ");
                }
                
                index++;
            }
        }    
        
        /// <summary>
        /// Only marks the view dirty, so several places set in one frame cause a single Refresh.
        /// </summary>
        public override void SetPlaceValue(int place, int value)
        {
            placeValueMap[place] = value;
            dirty = true;
        }
        
        public override void SetPlaceValueLabel(int place, string value)
        {
            if (string.IsNullOrEmpty(placeLabelTemplate))
            {
                placeLabelTemplate = placeLabel.text;
            }

            placeValueLabelMap[place] = value;

            var str = placeLabelTemplate;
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
        
        /// <summary>
        /// Refreshing in LateUpdate runs after Start has built the format. It also uses the values
        /// from all of this frame's SetPlaceValue calls.
        /// </summary>
        private void LateUpdate()
        {
            if (dirty)
            {
                dirty = false;
                Refresh();
            }
        }

        private void Refresh()
        {
            int i = 0;
            foreach (int place in settings.GetSettings().Select(s => s.place).OrderByDescending(s => s))
            {
                // A place that was never set reads as 0 because TryGetValue leaves the default.
                placeValueMap.TryGetValue(place, out var value);
                if (placeValueMode == PlaceValueMode.Negative)
                {
                    // The exponent is place + 1 − placeNumber, so with four places it runs from 0
                    // at place 3 down to −3 at place 0. The result is left uncast for the decimal
                    // format.
                    outputParams[i] = PlaceValueUtility.GetPlaceValueUnits(value, place + 1 - placeNumber);
                }
                else
                {
                    // The integer cast matches the D format, which accepts only integral values.
                    outputParams[i] = (int)PlaceValueUtility.GetPlaceValueUnits(value, place);
                }
                
                i++;
            }

            var output = outputBuilder.ToString();
            // Throws a FormatException if an item index in the built format has no matching
            // parameter slot.
            text.text = string.Format(output, outputParams);
        }
        
        private void GetMinMax(out int min, out int max)
        {
            min = placeValueMap.Count > 0 ? int.MaxValue : 0;
            max = placeValueMap.Count > 0 ? int.MinValue : 0;

            foreach (var kvp in placeValueMap)
            {
                if (kvp.Key < min)
                {
                    min = kvp.Key;
                }

                if (kvp.Key > max)
                {
                    max = kvp.Key;
                }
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
                
                // Plus signs go between terms only, none after place 0.
                if(i != 0) sb.Append("+");
            }
            placeLabel.text = sb.ToString();
        }
    }
}
