/*
 * Entity asset created from the Entity menu, declaring no members of its own.
 */
using UnityEngine;

namespace VALROVIA.Entities
{
    [CreateAssetMenu(fileName = "Entity", menuName = "Entity/Entity")]
    public class Entity : ScriptableEntity<ScriptableEntityComponent>, IEntity
    {

    }
}
