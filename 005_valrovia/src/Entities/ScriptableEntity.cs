/*
 * Generic ScriptableObject entity that owns a serialized list of component assets of base type C.
 * It provides lookup, enumeration, removal and creation by runtime type or by generic type.
 * Lookups scan the list in order and return the first match. Single removals drop that first
 * match, and plural removals drop every match. AddComponent checks the DisallowMultipleComponent
 * attribute, caching the result per type, before it creates and appends a new component instance.
 */
using System;
using System.Collections.Generic;
using Debug = UnityEngine.Debug;
using UnityEngine;
using Zenject;
using System.Reflection;

namespace VALROVIA.Entities
{
    [CreateAssetMenu(fileName = "Entity", menuName = "Entity/Entity")]
    public class ScriptableEntity<C> : ScriptableObject, IEntity where C: ScriptableEntityComponent
    {
        public int Index
        {
            // Unity's instance ID, which identifies the object among loaded objects but is not
            // saved with the asset.
            get { return base.GetInstanceID(); }
        }

        public Type ComponentBaseType
        {
            get { return typeof(C); }
        }

        [SerializeField]
        private List<C> components;

        protected virtual void OnEnable()
        {
            // A freshly created instance may have no list yet. This makes sure every later lookup,
            // add or remove has one to work on. Subclasses overriding OnEnable need to call this.
            this.components = this.components ?? new List<C>();
        }

        public IEntityComponent GetComponent(Type componentType)
        {
            foreach (C component in this.components)
            {
                if (componentType.IsInstanceOfType(component))
                {
                    return component;
                }
            }
            return null;
        }

        public CC GetComponent<CC>()
        {
            foreach (C component in this.components)
            {
                if (component is CC)
                {
                    // The cast goes through object because C cannot be converted directly to an
                    // unconstrained CC.
                    return (CC)(object)component;
                }
            }
            // When nothing matches, the result is null for reference types.
            return default(CC);
        }

        /// <summary>
        /// The list is iterated lazily, so adding or removing components while enumerating throws
        /// from the List enumerator.
        /// </summary>
        public IEnumerable<IEntityComponent> GetComponents()
        {
            foreach (C component in this.components)
            {
                yield return component;
            }
        }

        public IEnumerable<IEntityComponent> GetComponents(Type componentType)
        {
            foreach (C component in this.components)
            {
                if (componentType.IsInstanceOfType(component))
                {
                    yield return component;
                }
            }
        }

        public IEnumerable<CC> GetComponents<CC>()
        {
            foreach (C component in this.components)
            {
                if (component is CC)
                {
                    yield return (CC)(object)component;
                }
            }
        }

        public void RemoveComponent(Type type)
        {
            IEntityComponent component = this.GetComponent(type);
            if (component != null)
            {
                // List.Remove drops only the first occurrence of this component.
                this.components.Remove(component as C);
            }
        }

        public void RemoveComponent<CC>()
        {
            CC component = this.GetComponent<CC>();
            if (component != null)
            {
                this.components.Remove((object)component as C);
            }
        }

        public void RemoveComponents(Type type)
        {
            // RemoveAll drops every match, unlike RemoveComponent, which drops one.
            this.components.RemoveAll(c => type.IsInstanceOfType(c));
        }

        public void RemoveComponents<CC>()
        {
            this.components.RemoveAll(c => c is CC);
        }

        /// <summary>
        /// A static field in a generic class exists once per closed type, so all
        /// ScriptableEntity&lt;AchievementComponent&gt; instances share one cache.
        /// </summary>
        static Dictionary<Type, bool> disallowMultipleComponentMap = new Dictionary<Type, bool>();

        public IEntityComponent AddComponent(Type componentType)
        {
            bool isDisallowMultipleComponent = false;
            if (  disallowMultipleComponentMap.TryGetValue(componentType, out isDisallowMultipleComponent) == false)
            {
                // With inherit set to true, the attribute also counts when it is declared on a
                // base class.
                isDisallowMultipleComponent = componentType.GetCustomAttributes(typeof(DisallowMultipleComponent), true).Length != 0;
                disallowMultipleComponentMap[componentType] = isDisallowMultipleComponent;
            }
            bool disallowMultipleComponent = isDisallowMultipleComponent;
            // The duplicate check runs before the subclass check, so the first error reported for
            // a type depends on this order.
            if (disallowMultipleComponent && this.GetComponent(componentType) != null)
            {
                throw new ArgumentException("Multiple components of type " + componentType.Name + " are not allowed");
            }
            if (componentType.IsSubclassOf(typeof(ScriptableEntityComponent)) == false)
            {
                throw new ArgumentException("The given component type does not inherit " + typeof(ScriptableEntityComponent).Name);
            }
            // Components are created as separate ScriptableObject instances through Unity's
            // CreateInstance.
            C component = ScriptableObject.CreateInstance(componentType) as C;
            this.components.Add(component);
            return component;
        }

        public CC AddComponent<CC>() where CC : IEntityComponent
        {
            // Delegates to the Type overload, so the same checks apply.
            return (CC)this.AddComponent(typeof(CC));
        }
    }
}
