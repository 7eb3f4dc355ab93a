// Stand-in for the Unity engine (UnityEngine): Resources (data files from Resources/ beside the program, blank art) and TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data = new byte[0];

        public TextAsset() { }
        internal TextAsset(byte[] data) { this.data = data; }
        public TextAsset(string text) { data = new UTF8Encoding(false).GetBytes(text); }

        public byte[] bytes => data;
        public string text => new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF');
    }

    public static class Resources
    {
        static readonly string[] textExtensions = { ".txt", ".csv", ".json", ".bytes", ".xml" };
        static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));

        /// <summary>
        /// A TextAsset from a data file; a ScriptableObject from its .json (of the class its "m_Script" names); a prefab described by
        /// its .json (DescribedPrefab); else a prefab asked for as a component type (an abstract one: the type of the asset's name), a GameObject,
        /// or art (any other asset type) is blank. The same path and type give the same object.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            if (loaded.TryGetValue((path, type), out var cached) && cached != null) return cached;
            string name = Path.GetFileName(path);
            string file = textExtensions.Select(e => Path.Combine(Root, path + e)).FirstOrDefault(File.Exists);
            Object asset = null;
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                if (file != null) asset = new TextAsset(File.ReadAllBytes(file)) { name = name };
            }
            else if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                string json = Path.Combine(Root, path + ".json");
                if (File.Exists(json))
                {
                    string text = File.ReadAllText(json);
                    var so = ScriptableObject.Create(ScriptOf(text, type));
                    JsonUtility.Populate(text, so);
                    Serializer.Fill(so, null, 0);
                    ScriptableObject.Enable(so);
                    so.name = name;
                    asset = so;
                }
            }
            else if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                // A prefab asked for as an abstract component type carries the concrete type it is named after.
                Type carried = type.IsAbstract ? AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
                    .FirstOrDefault(t => t.Name == name && !t.IsAbstract && type.IsAssignableFrom(t)) : type;
                string json = Path.Combine(Root, path + ".json");
                if (File.Exists(json)) asset = DescribedPrefab(name, type, File.ReadAllText(json));
                else if (carried != null) asset = Prefab(name, carried);
            }
            else if (!type.IsAbstract) asset = Serializer.BlankAsset(type, name, 0);
            if (asset != null) loaded[(path, type)] = asset;
            return asset;
        }

        /// <summary>The asset's class: the one its "m_Script" names (as a Unity asset file refers to its script), when it is the
        /// type asked for or derives from it (a sub-asset held in a base-typed field); else the type asked for.</summary>
        static Type ScriptOf(string json, Type type)
        {
            string script = (string)Newtonsoft.Json.Linq.JObject.Parse(json)["m_Script"];
            if (script == null) return type;
            return AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
                .FirstOrDefault(t => t.Name == script && type.IsAssignableFrom(t)) ?? type;
        }

        /// <summary>A blank prefab asset (in no scene) carrying the component, its fields filled as a scene object's are.</summary>
        static Object Prefab(string name, Type type)
        {
            EngineLoop.assetDepth++;
            try
            {
                var go = new GameObject(name);
                if (type == typeof(GameObject)) return go;
                var c = go.AddComponent(type);
                Serializer.FillHierarchy(go, 0);
                return c;
            }
            finally { EngineLoop.assetDepth--; }
        }

        /// <summary>A prefab described by its .json: the component its "m_Script" names (with the JSON's field values) and the
        /// components "m_Components" names, on one blank GameObject; the asked type's component of it is returned.</summary>
        static Object DescribedPrefab(string name, Type type, string json)
        {
            var description = Newtonsoft.Json.Linq.JObject.Parse(json);
            Type TypeNamed(string typeName) => AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
                .First(t => t.Name == typeName && typeof(Component).IsAssignableFrom(t));
            var go = (GameObject)Prefab(name, typeof(GameObject));
            EngineLoop.assetDepth++;
            try
            {
                var main = go.AddComponent(TypeNamed((string)description["m_Script"]));
                foreach (var other in description["m_Components"]?.Values<string>() ?? Enumerable.Empty<string>())
                    if (go.GetComponent(TypeNamed(other)) == null) go.AddComponent(TypeNamed(other));
                JsonUtility.Populate(json, main);
                Serializer.FillHierarchy(go, 0);
            }
            finally { EngineLoop.assetDepth--; }
            return type == typeof(GameObject) ? go : go.GetComponent(type);
        }

        public static void UnloadAsset(Object assetToUnload) { }

        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            op.Complete();
            return op;
        }

        internal static void ClearCache() => loaded.Clear();
    }
}
