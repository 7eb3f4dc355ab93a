/*
 * Draws a fraction card's thumbnail: after the base refresh it parses the content text as
 * numerator/denominator and passes both integers to a FractionView.
 */
using TalreLin.School.Activities.CardLine.Card.View;
using TalreLin.School.Core.Tools.Fraction;
using UnityEngine;
using UnityEngine.Serialization;
using VALROVIA.MathExpression;

namespace TalreLin.School.Activities.CardLine.Card.Bundles.Fractions
{
    //number_fraction_denominator - fraction number thumbnail
    //number_fraction_mixed_numerator_min_max - fraction number thumbnail
    //word_fraction_denominator - fraction word thumbnail
    //word_fraction_mixed_numerator_min_max - fraction word thumbnail
    //fraction_square/circle_denominator - fraction square/circle thumbnail
    //fraction_square/circle_mixed_numerator_min_max - fraction square/circle thumbnail
    public class FractionCardThumbnailView : CardThumbnailView
    {
        /// <summary>
        /// FormerlySerializedAs lets scenes and prefabs saved under the old field name fractionView
        /// still fill this field.
        /// </summary>
        [FormerlySerializedAs("fractionView")] [SerializeField, Header("Fraction")]
        protected FractionView fraction;

        protected override void Refresh()
        {
            base.Refresh();

            // The text is unformatted first so that only the plain x/y form is parsed; text
            // without a slash throws.
            var content = MathExpressionFormatter.Unformat(contentText);
            if (!content.Contains("/")) {
                throw new System.ArgumentException("contentText argument has not the right format: x/y");
            }

            var splittedValues = content.Split('/');

            int numerator = 0;
            int denominator = 0;

            // Only the first two slash-separated parts are read, so "3/4" gives 3 and 4, and a
            // part that is not an integer throws.
            if (!int.TryParse(splittedValues[0], out numerator) || !int.TryParse(splittedValues[1], out denominator)) {
                throw new System.ArgumentException("contextText " + this.contentText +
                                                   " is impossible to parse into valid fraction values");
            }

            // SetFraction gets the raw parsed values, so "2/4" is passed as 2 and 4, not reduced.
            this.fraction.SetFraction(numerator, denominator);
        }
    }
}
