/*
 * Entity component with an int, a string and a Material field, and no create-menu entry.
 */
using UnityEngine;

namespace VALROVIA.Entities
{
    public class ComponentC : ScriptableEntityComponent
    {
        #region Variables
        public int c;
        public string hola;
        public Material material;
        #endregion

    }
}
