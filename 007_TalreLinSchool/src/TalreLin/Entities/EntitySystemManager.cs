using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TalreLin.Entities.Attributes;
using UnityEngine;

namespace TalreLin.Entities
{
    /// <summary>
    /// Knows the started systems and fills their [Enject] EntityModel&lt;T&gt; fields with the
    /// entity manager's models.
    /// </summary>
    public class EntitySystemManager
    {
        private static readonly MethodInfo getModel = typeof(EntityManager).GetMethod(nameof(EntityManager.GetModel));

        private readonly EntityManager entityManager;
        private readonly List<EntitySystem> systems = new List<EntitySystem>();

        public EntitySystemManager(EntityManager entityManager)
        {
            this.entityManager = entityManager;
        }

        public void AddSystem(EntitySystem system)
        {
            if (!systems.Contains(system))
            {
                systems.Add(system);
            }
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var type = system.GetType(); type != typeof(EntitySystem); type = type.BaseType)
            {
                foreach (var field in type.GetFields(flags).Where(f => f.IsDefined(typeof(EnjectAttribute), true)))
                {
                    var propertyType = field.FieldType.GetGenericArguments()[0];
                    field.SetValue(system, getModel.MakeGenericMethod(propertyType).Invoke(entityManager, null));
                }
            }
        }

        /// <summary>
        /// A started system of type T, else one found in the loaded scenes, whose models are then
        /// filled at once so it works before its own Start.
        /// </summary>
        public T GetSystem<T>() where T : EntitySystem
        {
            var system = systems.OfType<T>().FirstOrDefault(s => s != null);
            if (system == null)
            {
                system = Object.FindObjectOfType<T>();
                if (system != null)
                {
                    AddSystem(system);
                }
            }
            return system;
        }
    }
}
