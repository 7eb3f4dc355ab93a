/*
 * Registers this component with an injected EntityManager while it is enabled, and removes it when
 * it is disabled or destroyed. Property changes ask the manager to invalidate the entity. If a
 * change happens while the entity is not alive, a flag records it, and Construct sends that
 * invalidation once the manager is known.
 */
using UnityEngine;
using Zenject;

namespace TalreLin.Entities
{
    public sealed class Entity : MonoBehaviour
    {
        public int Id => id;
        
        public bool Alive => alive;

        private EntityManager entityManager;
        private int id;

        [HideInInspector]
        public bool dirty;

        private bool alive;
        /// <summary>
        /// Set when a property is added or removed while the entity is not alive. Only Construct
        /// reads it.
        /// </summary>
        private bool deferredInvalidation;

        [Inject]
        public void Construct(EntityManager entityManager)
        {
            this.entityManager = entityManager;

            id = entityManager.GetNextId();
            if (deferredInvalidation)
            {
                entityManager.InvalidateEntity(this);
            }
        }

        public void OnEnable()
        {
            AddEntity();
        }

        public void OnDisable()
        {
            RemoveEntity();
        }

        public void OnDestroy()
        {
            RemoveEntity();
        }

        internal void AddEntity()
        {
            // Makes repeated enables a no-op, so the manager receives one AddEntity for each
            // activation.
            if (alive)
                return;

            alive = true;

            entityManager.AddEntity(this);
        }

        internal void RemoveEntity()
        {
            // OnDisable and OnDestroy both call this. Destroying an enabled object runs both, and
            // this guard lets only the first call reach the manager.
            if (!alive)
                return;

            alive = false;

            entityManager.RemoveEntity(this);
        }

        internal void AddProperty(EntityProperty property)
        {
            if (alive)
            {
                entityManager.InvalidateEntity(this);
                return;
            }
            deferredInvalidation = true;
        }

        internal void RemoveProperty(EntityProperty property)
        {
            if (alive)
            {
                entityManager.InvalidateEntity(this);
                return;
            }
            deferredInvalidation = true;
        }
    }
}
