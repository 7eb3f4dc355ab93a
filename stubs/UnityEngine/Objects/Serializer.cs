// Stand-in for the Unity engine (UnityEngine): the serializer's field rules, used by Instantiate, scene filling and JsonUtility.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Serializer
    {
        const int MaxFillDepth = 3;
        static readonly Assembly engine = typeof(Object).Assembly;
        static readonly Type[] roots = { typeof(object), typeof(ValueType), typeof(Object), typeof(Component), typeof(Behaviour),
            typeof(MonoBehaviour), typeof(Transform), typeof(RectTransform), typeof(ScriptableObject), typeof(GameObject) };
        static readonly Dictionary<(Type, bool), FieldInfo[]> cache = new Dictionary<(Type, bool), FieldInfo[]>();

        /// <summary>An engine type of Unity's own (UnityEngine*, TMPro): all its state is serialized, as Unity's built-in types are.</summary>
        static bool IsBuiltIn(Type t) =>
            t.Assembly == engine && t.Namespace != null && (t.Namespace.StartsWith("UnityEngine") || t.Namespace.StartsWith("TMPro"));

        static bool IsDelegate(Type t) => typeof(Delegate).IsAssignableFrom(t) || (Element(t) is Type e && IsDelegate(e));

        static Type Element(Type t) =>
            t.IsArray ? t.GetElementType() : t.IsGenericType && typeof(IEnumerable).IsAssignableFrom(t) ? t.GetGenericArguments().Last() : null;

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        /// <summary>Whether a field of this type is serialized (Unity's rules).</summary>
        internal static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray || IsList(t))
            {
                var e = Element(t);
                return (!t.IsArray || t.GetArrayRank() == 1) && !e.IsArray && !IsList(e) && Serializable(e);
            }
            if (t.IsAbstract || t.IsInterface || IsDelegate(t)) return false;
            if (IsBuiltIn(t)) return true;
            return t.IsDefined(typeof(SerializableAttribute), false) && !IsSystem(t);
        }

        static bool IsSystem(Type t) => (t.Namespace ?? "").StartsWith("System");

        /// <summary>
        /// The serialized fields: public, [SerializeField] or [SerializeReference], not static/readonly/[NonSerialized], of a
        /// serializable type. Of a built-in engine type (unless forJson) every field but delegates is taken.
        /// </summary>
        internal static FieldInfo[] Fields(Type type, bool forJson = false)
        {
            if (cache.TryGetValue((type, forJson), out var found)) return found;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && !roots.Contains(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || IsDelegate(f.FieldType)) continue;
                    bool reference = f.IsDefined(typeof(SerializeReference));
                    bool take = !forJson && IsBuiltIn(t)
                        || (f.IsPublic || f.IsDefined(typeof(SerializeField)) || reference) && !f.IsInitOnly
                           && (reference || Serializable(f.FieldType));
                    if (take) list.Add(f);
                }
            return cache[(type, forJson)] = list.ToArray();
        }

        internal static object Create(Type t) =>
            t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true)
                : RuntimeHelpers.GetUninitializedObject(t);

        // ---- deep copy (Instantiate) ----

        /// <summary>Copies src's serialized fields into dst: serializable objects and lists deep, engine objects through map.</summary>
        internal static void CopyFields(object src, object dst, Func<Object, Object> map, Dictionary<object, object> seen)
        {
            foreach (var f in Fields(src.GetType()))
                f.SetValue(dst, Copy(f.GetValue(src), map, seen));
        }

        static object Copy(object v, Func<Object, Object> map, Dictionary<object, object> seen)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            if (v is Object o) return map(o);
            if (seen.TryGetValue(v, out var done)) return done;
            var t = v.GetType();
            if (v is Array a)
            {
                var copy = Array.CreateInstance(t.GetElementType(), a.Length);
                seen[v] = copy;
                for (int i = 0; i < a.Length; i++) copy.SetValue(Copy(a.GetValue(i), map, seen), i);
                return copy;
            }
            if (v is IList list && t.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(t);
                seen[v] = copy;
                foreach (var item in list) copy.Add(Copy(item, map, seen));
                return copy;
            }
            if (v is IDictionary dict && t.IsGenericType)
            {
                var copy = (IDictionary)Activator.CreateInstance(t);
                seen[v] = copy;
                foreach (DictionaryEntry e in dict) copy[Copy(e.Key, map, seen)] = Copy(e.Value, map, seen);
                return copy;
            }
            if (v is IEnumerable || !IsBuiltIn(t) && !(t.IsDefined(typeof(SerializableAttribute), false) && !IsSystem(t))) return v;
            var result = Create(t);
            if (!t.IsValueType) seen[v] = result;
            CopyFields(v, result, map, seen);
            return result;
        }

        // ---- filling (scene build, prefab and asset loading) ----

        /// <summary>Fills the unset serialized fields the game declares, of every component under root (placeholders, depth-limited);
        /// the stand-ins' own fields are left as their constructors set them.</summary>
        internal static void FillHierarchy(GameObject root, int depth)
        {
            foreach (var c in root.transform.SelfAndDescendants().SelectMany(t => t.gameObject.components).ToArray())
                if (c.GetType().Assembly != engine) Fill(c, c.transform, depth);
        }

        /// <summary>What Unity's serializer would give an unset field: "", an empty list or array, a new serializable object,
        /// and (as the scene files are not here) a blank placeholder for an object reference.</summary>
        internal static void Fill(object target, Transform owner, int depth)
        {
            foreach (var f in Fields(target.GetType()))
            {
                if (f.DeclaringType.Assembly == engine || f.GetCustomAttributes().Any(a => a.GetType().Name.StartsWith("Inject"))) continue;
                var t = f.FieldType;
                var v = f.GetValue(target);
                if (v == null || v is Object dead && dead == null)
                {
                    if (t == typeof(string)) v = "";
                    else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
                    else if (IsList(t)) v = Activator.CreateInstance(t);
                    else if (typeof(Object).IsAssignableFrom(t)) v = depth < MaxFillDepth ? Placeholder(t, f.Name, owner, depth + 1) : null;
                    else if (!t.IsAbstract && !t.IsInterface && Serializable(t)) v = Create(t);
                    else continue;
                    if (v != null && !(v is Object) && !IsBuiltIn(t) && depth < MaxFillDepth) Fill(v, owner, depth + 1);
                    f.SetValue(target, v);
                }
                else if (depth < MaxFillDepth && !IsBuiltIn(t))
                    foreach (var item in v is IList list ? list.Cast<object>() : new[] { v })
                        if (item != null && !item.GetType().IsValueType && !(item is Object) && !(item is IEnumerable) && Serializable(item.GetType()))
                            Fill(item, owner, depth + 1);
            }
        }

        /// <summary>A blank object of type t: a component on a new child of owner, a blank child, or a blank asset.</summary>
        internal static Object Placeholder(Type t, string name, Transform owner, int depth)
        {
            if (t.IsAbstract || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
                || t == typeof(ScriptableObject)) return null;
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            {
                var go = NewChild(owner, name, typeof(RectTransform).IsAssignableFrom(t) || owner is RectTransform);
                if (t == typeof(GameObject)) return go;
                var c = typeof(Transform).IsAssignableFrom(t) ? go.transform : go.AddComponent(t);
                if (c != null && !IsBuiltIn(t)) FillHierarchy(go, depth);
                return c;
            }
            return BlankAsset(t, name, depth);
        }

        internal static Object BlankAsset(Type t, string name, int depth)
        {
            Object asset;
            if (typeof(ScriptableObject).IsAssignableFrom(t))
            {
                asset = ScriptableObject.Create(t);
                Fill(asset, null, depth);
                ScriptableObject.Enable((ScriptableObject)asset);
            }
            else asset = (Object)Create(t);
            asset.name = name;
            return asset;
        }

        /// <summary>A new GameObject under owner (in no scene when owner is null or an asset).</summary>
        static GameObject NewChild(Transform owner, string name, bool rect)
        {
            EngineLoop.assetDepth++;
            try
            {
                var go = rect ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
                if (owner != null) go.transform.SetParent(owner, false);
                return go;
            }
            finally { EngineLoop.assetDepth--; }
        }
    }
}
