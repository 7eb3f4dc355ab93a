using System;
using System.Collections.Generic;

namespace TalreLin.Entities
{
    /// <summary>
    /// Gives entities their ids and keeps one EntityModel per property type up to date as
    /// entities are added, changed and removed.
    /// </summary>
    public class EntityManager
    {
        private int lastId;
        private readonly List<Entity> entities = new List<Entity>();
        private readonly Dictionary<Type, object> models = new Dictionary<Type, object>();
        private readonly List<Action<Entity>> updates = new List<Action<Entity>>();
        private readonly List<Action<Entity>> removals = new List<Action<Entity>>();

        public int GetNextId()
        {
            return ++lastId;
        }

        public void AddEntity(Entity entity)
        {
            entities.Add(entity);
            Array.ForEach(updates.ToArray(), update => update(entity));
        }

        public void RemoveEntity(Entity entity)
        {
            entities.Remove(entity);
            Array.ForEach(removals.ToArray(), remove => remove(entity));
        }

        public void InvalidateEntity(Entity entity)
        {
            if (entities.Contains(entity))
            {
                Array.ForEach(updates.ToArray(), update => update(entity));
            }
        }

        /// <summary>
        /// The model of T, made on first request from the entities already live.
        /// </summary>
        public EntityModel<T> GetModel<T>() where T : EntityProperty
        {
            if (models.TryGetValue(typeof(T), out var existing))
            {
                return (EntityModel<T>)existing;
            }
            var model = new EntityModel<T>();
            models[typeof(T)] = model;
            updates.Add(model.Update);
            removals.Add(model.Remove);
            entities.ForEach(model.Update);
            return model;
        }
    }
}
