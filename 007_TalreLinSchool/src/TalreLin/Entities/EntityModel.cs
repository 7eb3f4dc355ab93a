using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace TalreLin.Entities
{
    /// <summary>
    /// The enabled properties of type T of the live entities, in the order they joined. Entities
    /// join and leave at once, as they are enabled, changed or disabled.
    /// </summary>
    public class EntityModel<T> : IEnumerable<T> where T : EntityProperty
    {
        public event Action<T> OnEntityAdded;
        public event Action<T> OnEntityRemoved;

        private readonly List<T> entities = new List<T>();
        private readonly Dictionary<Entity, T> entityProperties = new Dictionary<Entity, T>();

        /// <summary>
        /// The first one, or null when there is none.
        /// </summary>
        public T entity => entities.Count > 0 ? entities[0] : null;

        public int Count => entities.Count;

        public T this[int index] => entities[index];

        public T Find(Predicate<T> match) => entities.Find(match);

        public List<T> FindAll(Predicate<T> match) => entities.FindAll(match);

        public int IndexOf(T item) => entities.IndexOf(item);

        /// <summary>
        /// Runs over a copy, so the action may add or remove entities.
        /// </summary>
        public void ForEach(Action<T> action) => entities.ToList().ForEach(action);

        public IEnumerator<T> GetEnumerator() => entities.ToList().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// Takes in, keeps or lets go of the entity's property after it was added or changed.
        /// </summary>
        internal void Update(Entity changed)
        {
            var property = changed.Alive ? changed.GetComponent<T>() : null;
            if (property != null && !property.enabled)
            {
                property = null;
            }
            entityProperties.TryGetValue(changed, out var current);
            if (ReferenceEquals(current, property))
            {
                return;
            }
            Remove(changed);
            if (property != null)
            {
                entityProperties[changed] = property;
                entities.Add(property);
                OnEntityAdded?.Invoke(property);
            }
        }

        internal void Remove(Entity removed)
        {
            if (!entityProperties.TryGetValue(removed, out var property))
            {
                return;
            }
            entityProperties.Remove(removed);
            entities.Remove(property);
            OnEntityRemoved?.Invoke(property);
        }
    }
}
