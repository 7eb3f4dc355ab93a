/*
 * Builds card bundles at runtime from a resource name instead of loading a bundle asset. Load
 * splits the name on underscores and reads the second segment as the display kind: number, word,
 * circle or square. It reads the third segment as either a denominator or the keyword mixed, then
 * loads the matching thumbnail prefab from Resources. One Populate overload makes every fraction
 * from zero up to a single denominator. The other keeps a numerator fixed and walks a range of
 * denominators. Names that do not contain "fraction" yield null.
 */
using TalreLin.School.Activities.CardLine.Card.Model;
using TalreLin.School.Activities.CardLine.Card.View;
using UnityEngine;

namespace TalreLin.School.Activities.CardLine.Card.Bundles.Fractions
{
    public class FractionCardBundleLoader : ICardBundleLoader
    {
        /// <summary>
        /// fraction_number_mixed_numerator_min_max
        /// fraction_number_denominator 
        /// fraction_word_mixed_numerator_min_max
        /// fraction_word_denominator
        /// fraction_square/circle_mixed_numerator_min_max
        /// fraction_square/circle_denominator
        /// </summary>
        public CardBundle Load(string resource)
        {
            // Stays null when the name does not contain "fraction"; a recognised name is created
            // and filled below.
            CardBundle bundle = null;

            // The match can be anywhere in the name, and the first segment itself is never read.
            if (resource.Contains("fraction"))
            {
                var splitResource = resource.Split('_');
                // Three segments are the minimum for kind and suffix, e.g. "fraction_number_4"
                // splits into fraction, number and 4.
                if (splitResource.Length < 3) {
                    throw new System.ArgumentException("Invalid dynamic fraction_prefix_sufix[s] card bundle prefix: " + resource);
                }

                var prefix = splitResource[1];
                var sufix = splitResource[2];

                // The bundle is created in memory and named after the resource. If the kind is
                // none of the four handled below, it is returned with no cards.
                bundle = ScriptableObject.CreateInstance<CardBundle>();
                bundle.name = resource;
                bundle.ThumbnailType = CardThumbnailType.Custom;

                var number = 0;
                var denom = 0;
                var minDenom = 0;
                var maxDenom = 0;

                // This starts every card name, e.g. "fraction_circle" gives cards named
                // "fraction_circle_1/2".
                var cardNamePrefix = "fraction_" + prefix;

                if (prefix == "number") { //number_fraction
                    if (sufix == "mixed") { //number-fraction-mixed
                        // Mixed names need the numerator, minimum and maximum denominator at
                        // indexes 3 to 5, e.g. "fraction_number_mixed_3_4_6" gives 3/4, 3/5 and
                        // 3/6; segments after index 5 are ignored.
                        if (splitResource.Length < 6) {
                            throw new System.ArgumentException("Invalid number_fraction_mixed_numerator_min_max");
                        }

                        if (!int.TryParse(splitResource[3], out number) || !int.TryParse(splitResource[4], out minDenom) || 
                            !int.TryParse(splitResource[5], out maxDenom)) {
                            throw new System.ArgumentException("Invalid number_fraction_mixed_numerator_min_max for resource " + resource);
                        }

                        this.Populate(bundle, cardNamePrefix, number, minDenom, maxDenom, CardThumbnailType.Custom,
                            Resources.Load<CardThumbnailView>("fraction_number_thumbnail"));
                    } else { //number-fraction
                        // The suffix segment is reused as the denominator, so "fraction_number_4"
                        // passes 4, and any non-numeric suffix other than mixed throws.
                        if (!int.TryParse(splitResource[2], out denom)) {
                            throw new System.ArgumentException("Invalid suffix in number_fraction_suffix resource name " + resource);
                        }

                        this.Populate(bundle, cardNamePrefix, denom, CardThumbnailType.Custom,
                            Resources.Load<CardThumbnailView>("fraction_number_thumbnail"));
                    }
                } else if (prefix == "word") { //word_fraction_*
                    // Loaded once and shared by both word branches.
                    var thumbnail = Resources.Load<CardThumbnailView>("fraction_word_thumbnail");
                    if (sufix == "mixed") { //word_fraction_mixed
                        if (splitResource.Length < 6) {
                            throw new System.ArgumentException("Invalid word_fraction_mixed_numerator_min_max");
                        }

                        if (!int.TryParse(splitResource[3], out number) || !int.TryParse(splitResource[4], out minDenom) ||
                            !int.TryParse(splitResource[5], out maxDenom)) {
                            throw new System.ArgumentException("Invalid word_fraction_mixed_numerator_min_max for resource " + resource);
                        }

                        this.Populate(bundle, cardNamePrefix, number, minDenom, maxDenom, CardThumbnailType.Custom, thumbnail);
                    } else { //word_fraction
                        if (!int.TryParse(splitResource[2], out denom)) {
                            throw new System.ArgumentException("Invalid suffix in word_fraction_suffix resource name " + resource);
                        }

                        this.Populate(bundle, cardNamePrefix, denom, CardThumbnailType.Custom, thumbnail);
                    }
                } else if(prefix == "circle" || prefix == "square") { //fraction_square/circle_*
                    // The thumbnail resource name is built from the kind, giving
                    // fraction_circle_thumbnail or fraction_square_thumbnail.
                    var thumbnail = Resources.Load<CardThumbnailView>("fraction_" + prefix + "_thumbnail");

                    if (sufix == "mixed") { //fraction_square/circle_mixed
                        if (splitResource.Length < 6) {
                            throw new System.ArgumentException("Invalid square/circle_fraction_mixed_numerator_min_max");
                        }
                        if (!int.TryParse(splitResource[3], out number) || !int.TryParse(splitResource[4], out minDenom) ||
                            !int.TryParse(splitResource[5], out maxDenom)) {
                            throw new System.ArgumentException("Invalid fraction_square/circle_mixed_numerator_min_max: " + resource);
                        }

                        this.Populate(bundle, cardNamePrefix, number, minDenom, maxDenom, CardThumbnailType.Custom, thumbnail);
                    } else { //fraction_square/circle_*
                        if (!int.TryParse(splitResource[2], out denom)) {
                            throw new System.ArgumentException("Invalid suffix in fraction_square/circle_denominator resource name " + resource);
                        }

                        this.Populate(bundle, cardNamePrefix, denom, CardThumbnailType.Custom, thumbnail);
                    }
                }
            }

            return bundle;
        }

        /// <summary>
        /// Adds denominator + 1 cards, from 0/d to d/d; for 4 that is 0/4, 1/4, 2/4, 3/4 and 4/4,
        /// with values 0, 0.25, 0.5, 0.75 and 1. Fractions are not reduced, so 2/4 keeps that name
        /// and text, and a negative denominator adds no cards.
        /// </summary>
        private void Populate(CardBundle bundle, string cardNamePrefix, int denominator, CardThumbnailType thumbnailType,
            CardThumbnailView customThumbnailPrefab = null) {
            for (var i = 0; i <= denominator; i++) {
                // Casting i to float before dividing keeps the fractional value; integer division
                // would give 0 for every card below d/d.
                bundle.AddCard(new Card.Model.Card() {
                    name = cardNamePrefix + "_" + i + "/" + denominator,
                    value = ((float) i / denominator),
                    valueText = i + "/" + denominator,
                    thumbnailType = thumbnailType,
                    customThumbnailPrefab = customThumbnailPrefab,
                }) ;
            }
        }

        /// <summary>
        /// Adds one card per denominator from minDenominator to maxDenominator inclusive, with the
        /// numerator fixed. A numerator of 3 with denominators 4 to 6 gives values 0.75, 0.6 and
        /// 0.5. A minimum above the maximum adds no cards.
        /// </summary>
        private void Populate(CardBundle bundle, string cardNamePrefix, int numerator, int minDenominator, int maxDenominator,
            CardThumbnailType thumbnailType, CardThumbnailView customThumbnailPrefab = null) {
            for (var i = minDenominator; i <= maxDenominator; i++) {
                // The numerator is cast to float for the same reason as in the other overload, so
                // 3/4 stores 0.75 rather than 0.
                bundle.AddCard(new Card.Model.Card() {
                    name = cardNamePrefix + "_" + numerator + "/" + i,
                    value = ((float)numerator / i),
                    valueText = numerator + "/" + i,
                    thumbnailType = thumbnailType,
                    customThumbnailPrefab = customThumbnailPrefab,
                });
            }
        }

    }
}
