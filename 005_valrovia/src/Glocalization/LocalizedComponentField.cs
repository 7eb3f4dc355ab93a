using System;
using UnityEngine;

namespace VALROVIA.Glocalization
{
    /// <summary>
    /// A property of a component (e.g. a Text's "text") and the localization key it shows.
    /// </summary>
    [Serializable]
    public class LocalizedComponentField
    {
        public Component component;
        public string property;
        public string key;
    }
}
