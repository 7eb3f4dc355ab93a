// Stand-in for the Unity engine (UnityEngine): ScriptableObject, a data asset.
using System;
using System.Reflection;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        /// <summary>A new instance; its Awake and OnEnable (if declared) run, as in Unity.</summary>
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = Create(type);
            Enable(so);
            return so;
        }

        [ThreadStatic] static bool creating;

        /// <summary>Made with new (not CreateInstance): its Awake and OnEnable run at once, as Unity does (with a warning).</summary>
        protected ScriptableObject()
        {
            if (creating) return;
            name = "";
            Enable(this);
        }

        internal static ScriptableObject Create(Type type)
        {
            creating = true;
            try
            {
                var so = (ScriptableObject)Activator.CreateInstance(type, true);
                so.name = "";
                return so;
            }
            finally { creating = false; }
        }

        internal static void Enable(ScriptableObject so)
        {
            Message(so, "Awake");
            Message(so, "OnEnable");
        }

        static void Message(ScriptableObject so, string name)
        {
            for (var t = so.GetType(); t != null && t != typeof(ScriptableObject); t = t.BaseType)
            {
                var m = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                    null, Type.EmptyTypes, null);
                if (m == null) continue;
                try { m.Invoke(so, BindingFlags.DoNotWrapExceptions, null, null, null); }
                catch (Exception e) { Debug.LogException(e); }
                return;
            }
        }
    }
}
