/*
 * Base type for component assets held by a ScriptableEntity; being a ScriptableObject lets
 * AddComponent create them with CreateInstance.
 */
using UnityEngine;

namespace VALROVIA.Entities
{
    public class ScriptableEntityComponent : ScriptableObject, IEntityComponent { }
}
