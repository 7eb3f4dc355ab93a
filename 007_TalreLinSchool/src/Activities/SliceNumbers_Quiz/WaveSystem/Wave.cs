/*
 * A wave is a group of entity transforms parented under a container. Launch either instantiates
 * every prefab through the Zenject instantiator, so injection runs on them, or adopts given
 * transforms with a small random z tilt. The wave counts as over when every tracked entity has
 * been destroyed, and End destroys any still alive and empties the list.
 */
using System.Collections.Generic;
using TalreLin.Entities;
using UnityEngine;
using UnityEngine.UI;
using Zenject;


namespace TalreLin.School.Activities.SliceNumbers_Quiz.WaveSystem
{
    public class Wave : EntityProperty
    {
        protected List<Transform> entities = new List<Transform>();
        [Inject] private IInstantiator instantiator;

        [SerializeField] private Transform entityContainer;
        [SerializeField] protected List<Transform> entityPrefabs;

        public List<Transform> Entities
        {
            get { return entities; }
        }

        private void Start()
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        public virtual void Launch(Transform entityContainer = null)
        {
            // A null or destroyed argument falls back to the serialized container.
            entityContainer = entityContainer ? entityContainer : this.entityContainer;
            // Clearing only forgets earlier entities; it does not destroy them.
            entities.Clear();

            foreach (var entityPrefab in entityPrefabs)
            {
                var entity = instantiator.InstantiatePrefab(entityPrefab).transform;
                entities.Add(entity);
                entity.transform.SetParent(entityContainer);
            }
        }


        public virtual void Launch(List<Transform> entities, Transform entityContainer = null)
        {
            entityContainer = entityContainer ? entityContainer : this.entityContainer;
            this.entities.Clear();

            foreach (var entity in entities )
            {
                this.entities.Add(entity);
                entity.transform.SetParent(entityContainer);
                // The int overload excludes the upper bound, so the tilt is -10 to 9.
                entity.gameObject.SetZRot(Random.Range(-10, 10));
            }

        }
        
        public virtual bool IsOver()
        {
            // Unity's equality treats destroyed objects as null, so destroyed entities drop out
            // here, and an empty list counts as over.
            return entities.FindAll(e => e != null).Count == 0;
        }

        public virtual void End()
        {
            entities.ForEach(e => { if (e != null) Destroy(e.gameObject); });
            entities.Clear();
        }
    }
}
