/*
 * Entity component type declaring no fields or members of its own.
 */
using UnityEngine;

namespace VALROVIA.Entities
{
    public class ComponentM : ScriptableEntityComponent
    {
        #region Variables

        #endregion

    }
}
