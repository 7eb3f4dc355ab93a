/*
 * Declares a component container whose components are found, listed, removed and added either by a
 * Type argument or by a type parameter. GetComponents() with no type lists all components.
 */
using System;
using System.Collections.Generic;

namespace VALROVIA.Entities
{
    /// <summary>
    /// Something made of components; lookups take subtypes and interfaces too, in component order.
    /// </summary>
    public interface IEntity
    {
        int Index { get; }

        Type ComponentBaseType { get; }

        IEntityComponent GetComponent(Type componentType);

        CC GetComponent<CC>();

        IEnumerable<IEntityComponent> GetComponents();

        IEnumerable<IEntityComponent> GetComponents(Type componentType);

        IEnumerable<CC> GetComponents<CC>();

        void RemoveComponent(Type type);

        void RemoveComponent<CC>();

        void RemoveComponents(Type type);

        void RemoveComponents<CC>();

        IEntityComponent AddComponent(Type componentType);

        /// <summary>
        /// Only this generic add constrains CC to IEntityComponent. The generic lookups and
        /// removals accept any type.
        /// </summary>
        CC AddComponent<CC>() where CC : IEntityComponent;
    }
}
