using System;
using System.Collections.Generic;
using UnityEngine;

namespace TalreLin.School.Utilities
{
    /// <summary>
    /// An asset of named colours (e.g. the digits' colours, "0".."9"); a name it lacks gets the caller's colour.
    /// </summary>
    [CreateAssetMenu(fileName = "ColorBundle", menuName = "School/ColorBundle")]
    public class ColorBundle : ScriptableObject, IColorBundle
    {
        [Serializable]
        public class NamedColor
        {
            public string name;
            public Color color;
        }

        [SerializeField] private List<NamedColor> colors = new List<NamedColor>();

        public Color GetColor(string name, Color defaultColor)
        {
            NamedColor found = colors.Find(c => c.name == name);
            return found != null ? found.color : defaultColor;
        }
    }
}
