/*
 * Entity component type declaring no fields or members of its own.
 */
using UnityEngine;

namespace VALROVIA.Entities
{
    public class ComponentE : ScriptableEntityComponent
    {
        #region Variables

        #endregion

    }
}
