/*
 * Entity component type declaring no fields or members of its own.
 */
using UnityEngine;

namespace VALROVIA.Entities
{
    public class ComponentH : ScriptableEntityComponent
    {
        #region Variables

        #endregion

    }
}
