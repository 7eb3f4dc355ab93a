/*
 * A card bundle that generates its cards from a numeric range instead of a stored list. Min, Max
 * and Continuous set the range and decide whether values are whole numbers or any float within it.
 * GetCard builds a new card for a value on demand. GetRandomCard and GetRandomDeck draw values
 * within the requested range, narrowed to the bundle's own range, and redraw until they find a
 * value not yet used. The number loader fills these settings from a resource name.
 */
using System;
using System.Globalization;
using Humanizer;
using UnityEngine;
using UnityEngine.UI;

namespace TalreLin.School.Activities.CardLine.Card.Bundles.Numbers
{
    [CreateAssetMenu(fileName = "NumbersCardBundle", menuName = "We Want To Create/CardLine/NumbersCardBundle", order = 1)]
    public class NumberCardBundle : Model.CardBundle
    {
        [SerializeField, Header("Generation")] private float min;
        [SerializeField] private float max;
        [SerializeField] private bool continuous;

        public float Min
        {
            get => min;
            set => min = value;
        }
        public float Max
        {
            get => max;
            set => max = value;
        }
        public bool Continuous
        {
            get => continuous;
            set => continuous = value;
        }

        /// <summary>
        /// The name is parsed with the invariant culture. For a discrete bundle the value is
        /// truncated, so "3.7" gives the card for 3.
        /// </summary>
        public override Model.Card GetCard(string name)
        {
            if (!float.TryParse(name, NumberStyles.Number, CultureInfo.InvariantCulture, out var value))
            { 
                throw new ArgumentException("The name " + name + " is not a valid card name for bundle " + base.name);
            }

            return continuous ? GetCard(value) : GetCard((int)value);
        }

        public override Model.Card GetCard(float value)
        {
            // The clamp comparison is true only when value lies within [min, max], inclusive. With
            // min 1 and max 10, 0 or 10.5 throws.
            if (value != Mathf.Clamp(value, min, max))
            {
                throw new ArgumentException("No card could be found for value " + value + " in bundle " + name);
            }
            
            // Each call returns a new card object, so two cards for the same value are equal only
            // by value, not by reference.
            return new Model.Card
            {
                name = value.ToString(),
                value = value,
                valueText = value.ToString(),
                thumbnailType = thumbnailType,
                customThumbnailPrefab = customThumbnailPrefab,
                icon = thumbnailType == Model.CardThumbnailType.Audio ? Cards[0].icon : null
            };
        }
        
        public override Model.Card GetRandomCard(System.Collections.Generic.List<Model.Card> exclude, float minValue = float.MinValue, float maxValue = float.MaxValue)
        {
            if (minValue >= maxValue)
            {
                throw new ArgumentException("MinValue " + minValue + " is greater or equal than MaxValue " + maxValue);
            }
            
            //We must make sure we have random cards each time
            Model.Card randomCard = null;
            // The float.MinValue and float.MaxValue defaults mean "no bound" and become the
            // bundle's own range. Explicit bounds outside that range are narrowed to it, with a
            // warning.
            if (minValue == float.MinValue)
            {
                minValue = min;
            }
            if (maxValue == float.MaxValue)
            {
                maxValue = max;
            }

            if (minValue < min)
            {
                Debug.LogWarning("Given minValue " + minValue + " is smaller than the one defined in the bundle " + min);
                minValue = min;
            }
            
            if (maxValue > max)
            {
                Debug.LogWarning("Given maxValue " + maxValue + " is greater than the one defined in the bundle " + max);
                maxValue = max;
            }

            // Draws repeatedly until a value is not excluded. Exclusion compares values, not card
            // references.
            while (randomCard == null)
            {
                // The float Random.Range includes both ends. For discrete bundles the draw is
                // rounded, e.g. 3.4 becomes 3, so the endpoints can also come out.
                var randomValue = UnityEngine.Random.Range(minValue, maxValue);
                if (!continuous)
                {
                    randomValue = Mathf.Round(randomValue);
                }
                       
                if (exclude.Find(c => c.value == randomValue) == null)
                {
                    randomCard = GetCard(randomValue);
                }
            }
            
            return randomCard;
        }

        /// <summary>
        /// Appends distinct values to the given deck, or to a new list, until it holds cardCount
        /// cards. Cards already in the deck count toward the total and block repeats of their
        /// values.
        /// </summary>
        public override System.Collections.Generic.List<Model.Card> GetRandomDeck(int cardCount, System.Collections.Generic.List<Model.Card> deck = null,
            float minValue = float.MinValue, float maxValue = float.MaxValue)
        {
            if (minValue >= maxValue)
            {
                throw new ArgumentException("MinValue " + minValue + " is greater or equal than MaxValue " + maxValue);
            }
            
            if (minValue == float.MinValue)
            {
                minValue = min;
            }
            if (maxValue == float.MaxValue)
            {
                maxValue = max;
            }
            if (minValue < min)
            {
               Debug.LogWarning("Given minValue " + minValue + " is smaller than the one defined in the bundle " + min);
               minValue = min;
            }
            if (maxValue > max)
            {
                Debug.LogWarning("Given maxValue " + maxValue + " is greater than the one defined in the bundle " + max);
                maxValue = max;
            }
            
            // A discrete range holds max - min + 1 whole numbers, e.g. 1 to 10 gives 10, so asking
            // for 11 throws. No such check is needed for continuous bundles.
            if (!continuous && ((maxValue - minValue) + 1) < cardCount)
            {
                throw new ArgumentException("Not enough cards with given constraints");
            }
            
            deck = deck ?? new System.Collections.Generic.List<Model.Card>();

            while (deck.Count < cardCount)
            {
                var randomValue = UnityEngine.Random.Range(minValue, maxValue);
                if (!continuous)
                {
                    randomValue = Mathf.Round(randomValue);
                }
                       
                if (deck.Find(c => c.value == randomValue) == null)
                {
                    deck.Add(GetCard(randomValue));
                }
            }
            
            
            return deck;
        }
    }
}
