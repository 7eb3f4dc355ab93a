/*
 * Entity component asset with one string, edited in a text box of 10 to 15 lines.
 */
using UnityEngine;

namespace VALROVIA.Entities
{
    [CreateAssetMenu(fileName = "ComponentB", menuName = "Entity/ComponentB")]
    public class ComponentB : ScriptableEntityComponent
    {
        #region Variables
        [TextArea(10, 15)]
        public string b;
        #endregion

    }
}
