/*
 * Builds multiplication-table card bundles from resource names such as "multiplication_7" or
 * "multiplication_2_5". Load parses the name into a range of tables and Populate fills a fresh
 * bundle with eleven cards per table, for factors 0 to 10. Each card randomly shows either the
 * product expression or its result as text. Names with any other prefix yield null, so the caller
 * can try another loader.
 */
using System;
using TalreLin.School.Activities.CardLine.Card.Bundles.Numbers;
using TalreLin.School.Activities.CardLine.Card.Model;
using UnityEngine;
using Random = UnityEngine.Random;

namespace TalreLin.School.Activities.CardLine.Card.Bundles.Multiplication
{
    public class MultiplicationCardBundleLoader : ICardBundleLoader
    {
        private const string Multiplication = "multiplication";

        public CardBundle Load(string resource)
        {
            CardBundle bundle = null;
            string[] splitResource = resource.Split('_');
            // A name without an underscore, or with another first part, is not handled here and
            // returns null.
            if (splitResource.Length > 1 && splitResource[0] == Multiplication)
            {
                bundle = ScriptableObject.CreateInstance<CardBundle>();
                bundle.name = resource;
                bundle.ThumbnailType = CardThumbnailType.Text;
                if (splitResource.Length > 3)
                {
                    throw new ArgumentException("The card bundle resource name " + resource + " is not well formatted");
                }
                                
                bool success = false;
                int table = -1, max = -1;
                // One number means a single table, e.g. "multiplication_7" gives table 7 and max
                // 7.
                if (splitResource.Length == 2)
                {
                    success = int.TryParse(splitResource[1], out table);
                    max = table;
                }
                else if (splitResource.Length == 3)
                {
                    // Two numbers give a range of tables, e.g. "multiplication_2_5" gives tables
                    // 2, 3, 4 and 5; the && keeps a failed first parse from being hidden by a
                    // successful second one.
                    success = int.TryParse(splitResource[1], out table);
                    success = success && int.TryParse(splitResource[2], out max);
                }
                
                if (!success)
                {
                    throw new ArgumentException("The card bundle resource name " + resource + " is not well formatted");
                }

                Populate(bundle, table, max);
            }

            return bundle;
        }

        /// <summary>
        /// Throws when the range is reversed; otherwise adds 11 cards per table, so tables 2 to 5
        /// give 44 cards.
        /// </summary>
        private void Populate(CardBundle bundle, int tableMin, int tableMax)
        {
            if (tableMin > tableMax)
            {
                throw new ArgumentException("The tableMin cannot be greater than tableMax");
            }
            for(int table = tableMin; table <= tableMax; ++table)
            {
                for(int i = 0; i <= 10; ++i)
                {
                    int result = table * i;
                    
                    // A coin flip picks the face. For table 3 and i = 4, one face reads "4*3" and
                    // the other reads "12", and both carry value 12. Names embed both factors and
                    // the order of the sides, so AddCard's name check never sees a repeat.
                    if (Random.Range(0f, 1f) < 0.5f)
                    {
                        bundle.AddCard(new Model.Card
                        {
                            name = "multiplication_" + i + "*" + table + "=" + result,
                            value = result,
                            valueText = i + "*" + table,
                            thumbnailType = CardThumbnailType.Text
                        });
                    }
                    else
                    {
                        bundle.AddCard(new Model.Card
                        {
                            name = "multiplication_" + result + "=" + i + "*" + table,
                            value = i * table,
                            valueText = result.ToString(),
                            thumbnailType = CardThumbnailType.Text
                        }); 
                    }
                }
            }
        }
    }
}
