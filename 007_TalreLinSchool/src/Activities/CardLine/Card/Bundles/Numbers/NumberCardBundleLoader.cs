/*
 * Builds number bundles from resource names of the form "number_min_max" or "numberword_min_max".
 * An "f" anywhere in either bound marks the bundle as continuous, and the "f" is stripped before
 * parsing. The result is a NumberCardBundle with no stored cards, which generates its cards from
 * the range. Other prefixes return null, so the caller can try the next loader.
 */
using System;
using System.Globalization;
using TalreLin.School.Activities.CardLine.Card.Model;
using TalreLin.School.Activities.CardLine.Card.View;
using UnityEngine;

namespace TalreLin.School.Activities.CardLine.Card.Bundles.Numbers
{
    public class NumberCardBundleLoader : ICardBundleLoader
    {
        public CardBundle Load(string resource)
        {
            NumberCardBundle bundle = null;
            string[] splitResource = resource.Split('_');
            string type = splitResource[0];
            if (type == "number" || type == "numberword")
            {
                // Parts after the third are ignored, e.g. "number_1_10_x" loads as 1 to 10.
                if (splitResource.Length < 3)
                {
                    throw new ArgumentException("Invalid " + type  + "_min_max resource name: not enough parameters");
                }

                string minString = splitResource[1];
                string maxString = splitResource[2];
                float min = 0, max = 0;
                bool continuous = false;
                // e.g. "number_0f_1" gives a continuous bundle from 0 to 1, while "number_1_10"
                // gives whole numbers only.
                if ((minString.Contains("f")) || (maxString.Contains("f")))
                {
                    continuous = true;
                    minString = minString.Replace("f", "");
                    maxString = maxString.Replace("f", "");
                }
                if (!float.TryParse(minString, NumberStyles.Number, CultureInfo.InvariantCulture ,out min) || !float.TryParse(maxString, NumberStyles.Number, CultureInfo.InvariantCulture ,out max))
                {
                    throw new ArgumentException("Invalid resource name " + resource + ": invalid min and max parameters");
                }
                
                bundle = ScriptableObject.CreateInstance<NumberCardBundle>();
                bundle.name = resource;
                bundle.Min = min;
                bundle.Max = max;
                // Plain numbers use an image thumbnail. Number words use text with a custom
                // prefab, loaded from Resources, that can spell the value out.
                bundle.ThumbnailType = type == "number" ? CardThumbnailType.Image : CardThumbnailType.Text;
                bundle.CustomThumbnailPrefab = type == "numberword" ? Resources.Load<CardThumbnailView>("numberword_thumbnail") : null;
                bundle.Continuous = continuous;
            }

            return bundle;
        }
    }
}
