using UnityEngine;

namespace TalreLin.Entities
{
    /// <summary>
    /// A component of an Entity on the same GameObject; the models of its type list it while both
    /// are enabled.
    /// </summary>
    public class EntityProperty : MonoBehaviour
    {
        protected virtual void OnEnable()
        {
            var entity = GetComponent<Entity>();
            if (entity != null)
            {
                entity.AddProperty(this);
            }
        }

        protected virtual void OnDisable()
        {
            var entity = GetComponent<Entity>();
            if (entity != null)
            {
                entity.RemoveProperty(this);
            }
        }
    }
}
