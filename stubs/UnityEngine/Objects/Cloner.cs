// Stand-in for the Unity engine (UnityEngine): Instantiate's deep copy of a GameObject hierarchy or an asset.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Cloner
    {
        /// <summary>
        /// Copies the hierarchy of original (new components built by their constructors, then their serialized fields copied,
        /// references inside the hierarchy remapped), places it, wakes it, and returns the copy's counterpart of original.
        /// </summary>
        internal static T Instantiate<T>(T original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
            where T : Object
        {
            if (original == null) throw new System.ArgumentException("The Object you want to instantiate is null.");
            var src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) return (T)CloneAsset(original);
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy;
            EngineLoop.assetDepth++;
            try { copy = CloneTree(src, map); }
            finally { EngineLoop.assetDepth--; }
            copy.name = src.name + "(Clone)";
            var seen = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            foreach (var pair in map.ToArray())
                if (pair.Key is Component c && !(c is Transform))
                    Serializer.CopyFields(c, pair.Value, o => map.TryGetValue(o, out var m) ? m : o, seen);
            if (src.transform.parent != null && (parent == null || worldPositionStays))
            {
                copy.transform.localRotation = src.transform.rotation;
                copy.transform.localScale = src.transform.lossyScale;
                copy.transform.localPosition = src.transform.position;
            }
            EngineLoop.BeginBatch();
            try
            {
                if (parent != null) copy.transform.SetParent(parent, worldPositionStays);
                else copy.MoveToScene(SceneManager.NewObjectScene());
                if (position != null)
                {
                    copy.transform.position = position.Value;
                    copy.transform.rotation = rotation.Value;
                }
            }
            finally { EngineLoop.EndBatch(new[] { copy }); }
            return (T)(original is GameObject ? copy : map[original]);
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var dst = src.transform is RectTransform ? new GameObject(src.name, typeof(RectTransform)) : new GameObject(src.name);
            dst.layer = src.layer;
            dst.SetActiveRaw(src.activeSelf);
            dst.transform.CopyFrom(src.transform);
            map[src] = dst;
            map[src.transform] = dst.transform;
            foreach (var c in src.components.Skip(1))
            {
                var n = (Component)System.Activator.CreateInstance(c.GetType(), true);
                dst.Attach(n);
                if (c is Behaviour b) ((Behaviour)n).SetEnabledRaw(b.enabled);
                map[c] = n;
            }
            foreach (var child in src.transform.children)
            {
                var t = CloneTree(child.gameObject, map).transform;
                t.parentT = dst.transform;
                dst.transform.children.Add(t);
            }
            return dst;
        }

        static Object CloneAsset(Object original)
        {
            var t = original.GetType();
            var copy = original is ScriptableObject ? ScriptableObject.Create(t) : (Object)Serializer.Create(t);
            Serializer.CopyFields(original, copy, o => o, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
            copy.name = original.name + "(Clone)";
            if (copy is ScriptableObject so) ScriptableObject.Enable(so);
            return copy;
        }
    }
}
