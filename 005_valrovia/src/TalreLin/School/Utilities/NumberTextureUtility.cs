/*
 * Loads a digit sprite for the current UI culture. Each supported culture name maps to ten
 * resource names indexed by digit. GetSprite takes a number's last digit and loads the matching
 * sprite from Resources under "NumberTex/". CreateSprite puts that sprite on a new GameObject with
 * a tinted SpriteRenderer.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalreLin.School.Utilities
{
    public class NumberTextureUtility
    {
        /// <summary>
        /// Each list has ten entries, so index 0–9 maps a digit to its resource name; a culture
        /// missing here makes the lookup in GetSprite throw KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<string, List<string>> cultureNumberTextureMap = new Dictionary<string, List<string>>
        {
            {"fr-FR", new List<string> {"0", "1bis", "2quad", "3", "4bis", "5", "6", "7", "8", "9"}},
            {"en-US", new List<string> {"0", "1bis", "2quad", "3", "4bis", "5", "6", "7bis", "8", "9"}},
            {"nb-NO", new List<string> {"0", "1", "2quad", "3", "4quad", "5", "6", "7bis", "8", "9bis"}},
            {"nn-NO", new List<string> {"0", "1", "2quad", "3", "4quad", "5", "6", "7bis", "8", "9bis"}},
            {"fi-FI", new List<string> {"0", "1", "2quad", "3", "4bis", "5", "6", "7", "8", "9bis"}},
        };
        
        public static Dictionary<string, List<string>> DictionaryUsed { get { return cultureNumberTextureMap; } }

        public static Sprite GetSprite(int number)
        {
            // Keeps the last digit for non-negative input, e.g. 27 becomes 7; a negative number
            // stays negative (-3 % 10 is -3), and the list index then throws.
            number %= 10;
            var culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            var cultureTextureMap = cultureNumberTextureMap[culture.Name];
            return Resources.Load<Sprite>("NumberTex/" + cultureTextureMap[number]);
        }
        
        public static GameObject CreateSprite(int number, Color color)
        {
            var sprite = GetSprite(number);
            GameObject obj = new GameObject();
            // The name uses the unreduced number, so 27 gives "Sprite_27" while showing the 7
            // sprite.
            obj.name = "Sprite_" + number;
            obj.AddComponent<SpriteRenderer>();
            var sr = obj.GetComponent<SpriteRenderer>();
            sr.sprite = sprite;
            sr.color = color;
            return obj;
        }
    }
}
