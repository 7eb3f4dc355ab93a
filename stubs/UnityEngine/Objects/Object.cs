// Stand-in for the Unity engine (UnityEngine): Object with fake null, deferred Destroy, Instantiate and Find.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        int id;
        string objectName = "";
        internal bool destroyed;

        public string name
        {
            get => this is Component c && c.gameObject is GameObject g ? g.name : objectName;
            set { if (this is Component c && (object)c.gameObject != null) c.gameObject.name = value; else objectName = value; }
        }

        /// <summary>
        /// The id is handed out on the first call, counting up from 1. Unity gives every object its
        /// instance ID when the object is created.
        /// </summary>
        public int GetInstanceID() => id != 0 ? id : (id = ++lastId);
        public override int GetHashCode() => GetInstanceID();
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        static bool IsNull(Object o) => (object)o == null || o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        /// <summary>Destroys at the end of the frame (or once t seconds of game time have passed).</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (IsNull(obj)) return;
            EngineLoop.ScheduleDestroy(obj, Time.time + t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!IsNull(obj)) EngineLoop.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.MoveToScene(SceneManager.DontDestroyScene);
        }

        public static T Instantiate<T>(T original) where T : Object => Cloner.Instantiate(original, null, false, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Cloner.Instantiate(original, parent, false, null, null);

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object =>
            Cloner.Instantiate(original, parent, worldPositionStays, null, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Cloner.Instantiate(original, null, false, position, rotation);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            Cloner.Instantiate(original, parent, false, position, rotation);

        /// <summary>The first live, active object of type T in the loaded scenes.</summary>
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object => LiveObjects(typeof(T)).Cast<T>().ToArray();

        internal static IEnumerable<Object> LiveObjects(Type type)
        {
            foreach (var go in SceneManager.LoadedRoots().SelectMany(r => r.transform.SelfAndDescendants()).Select(t => t.gameObject))
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (var c in go.components)
                    if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        internal void SetNameRaw(string n) => objectName = n;
    }
}
