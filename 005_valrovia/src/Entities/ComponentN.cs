/*
 * Entity component with a float and two strings under one Inspector header; the last string uses a
 * 1-to-5-line box.
 */
using UnityEngine;

namespace VALROVIA.Entities
{
    public class ComponentN : ScriptableEntityComponent
    {
        #region Variables
        [Header("myThings")]
        public float a;
        public string b;
        [TextArea(1, 5)]
        public string c;
        #endregion

    }
}
