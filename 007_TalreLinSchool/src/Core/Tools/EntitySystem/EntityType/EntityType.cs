using UnityEngine;

namespace TalreLin.School.Core.Tools.EntitySystem.EntityType
{
    /// <summary>
    /// The kind of entity a spawner controller makes (nooms, apples...): an asset compared by identity only.
    /// </summary>
    [CreateAssetMenu(menuName = "TalreLin/EntityType")]
    public class EntityType : ScriptableObject
    {
    }
}
