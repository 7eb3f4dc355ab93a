/*
 * Entity component asset with one int, limited to 0 through 10 in the Inspector.
 */
using UnityEngine;

namespace VALROVIA.Entities
{
    [CreateAssetMenu(fileName = "ComponentA", menuName = "Entity/ComponentA")]
    public class ComponentA : ScriptableEntityComponent
    {
        #region Variables
        [Range(0, 10)]
        public int a;
        #endregion

    }
}
