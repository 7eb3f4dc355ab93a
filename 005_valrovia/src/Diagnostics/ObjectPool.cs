using System;
using System.Collections.Generic;
using Zenject;

namespace VALROVIA.Diagnostics {
    /// <summary>
    /// Generic object pool of any given type.
    /// </summary>
    /// <typeparam name="T">The object type to be pooled.</typeparam>
    public class ObjectPool<T> {

        /// <summary>
        /// The stack holding the objects.
        /// </summary>
        Stack<T> objects;
        /// <summary>
        /// A delegate function used to generate new objects of the pool.
        /// </summary>
        Func<T> objectGenerator;
        /// <summary>
        /// A delegate function used to finalize released objects (i.e. new state, like invisible, low power usage).
        /// Not required, can be null.
        /// </summary>
        Action<T> objectReleaser;


        /// <summary>
        /// Counts only objects waiting in the pool, not ones handed out by Create.
        /// </summary>
        public int Count => objects.Count;

        /// <summary>
        /// Manual constructor, for non-Zenject bound pools.
        /// </summary>
        /// <param name="capacity">Initial allocated stack capacity.</param>
        /// <param name="preallocation">Amount of objects to preallocate.</param>
        /// <param name="objectGenerator">The function to generate new objects in the stack.</param>
        public ObjectPool(int capacity, int preallocation, Func<T> objectGenerator)
            : this(capacity, preallocation, objectGenerator, null) { }

        /// <summary>
        /// Zenject constructor.
        /// </summary>
        /// <param name="preallocation">Amount of objects to preallocate.</param>
        /// <param name="objectGenerator">The function to generate new objects in the stack.</param>
        public ObjectPool(int preallocation, Func<T> objectGenerator) 
            : this(preallocation, preallocation, objectGenerator) { }

        /// <summary>
        /// Manual constructor, for non-Zenject bound pools.
        /// </summary>
        /// <param name="preallocation">Amount of objects to preallocate.</param>
        /// <param name="objectGenerator">The function to generate new objects in the stack.</param>
        /// <param name="objectReleaser">The function to hide objects when releasing.</param>
        public ObjectPool(int preallocation, Func<T> objectGenerator, Action<T> objectReleaser)
            : this(preallocation, preallocation, objectGenerator, objectReleaser) { }

        /// <summary>
        /// Manual constructor, for non-Zenject bound pools.
        /// </summary>
        /// <param name="capacity">Initial allocated stack capacity.</param>
        /// <param name="preallocation">Amount of objects to preallocate.</param>
        /// <param name="objectGenerator">The function to generate new objects in the stack.</param>
        /// <param name="objectReleaser">The function to hide objects when releasing.</param>
        public ObjectPool(int capacity, int preallocation, Func<T> objectGenerator, Action<T> objectReleaser) {
            // The field is always null while this constructor runs, so a new stack is made each
            // time.
            objects = objects ?? new Stack<T>(capacity);
            this.objectGenerator = objectGenerator;
            this.objectReleaser = objectReleaser;
            // Tops the stack up to preallocation using the generator, so with capacity 4 and
            // preallocation 10 the stack still ends holding 10 objects.
            Allocate(preallocation);
        }

        /// <summary>
        /// Preallocate objects to the pool, if not enough objects are present.
        /// </summary>
        /// <param name="allocation">Preferred amount of objects in pool.</param>
        public void Allocate(int allocation) {
            // Counting starts from the current stack size, so only the shortfall is generated:
            // with 3 stored and allocation 5, two objects are made; an allocation at or below the
            // count makes none.
            for(int i = objects.Count; i < allocation; i++) {
                objects.Push(objectGenerator.Invoke());
            }
        }

        /// <summary>
        /// Creates a new object from the pool, allocating a new one if needed.
        /// </summary>
        /// <returns>The unique pool object.</returns>
        public T Create() {
            if(objects.Count > 0) {
                return objects.Pop();
            }
            return objectGenerator.Invoke();
        }

        /// <summary>
        /// Releases the given object to the pool.
        /// </summary>
        /// <param name="item">The object to release in the pool.</param>
        public void Release(T item) {
            // The releaser runs before the push, so a stored object is already in its released
            // state when Create hands it out again.
            objectReleaser?.Invoke(item);
            // Nothing guards against duplicates, so releasing the same item twice stores it twice
            // and two later Create calls can return the same object.
            objects.Push(item);
        }

        /// <summary>
        /// Clears the entire pool, freeing all associated objects.
        /// </summary>
        public void Clear() {
            // Clearing only drops the stack's references; stored objects get no release or destroy
            // call here.
            objects.Clear();
            // in case we are dealing with managed resources, e.g. UnityEngine.Object and derivatives, these will need to be destroyed explictly later
            objectReleaser = null;
            // With the generator gone, Create on an empty pool and any Allocate that needs new
            // objects will throw until the pool is rebuilt.
            objectGenerator = null;
        }

    }
}
