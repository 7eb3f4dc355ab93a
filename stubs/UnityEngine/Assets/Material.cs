// Stand-in for the Unity engine (UnityEngine): Material, Shader and MaterialPropertyBlock keeping the values set on them.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        private static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        /// <summary>A blank asset (Resources).</summary>
        private Shader() { }

        /// <summary>The same id for the same name for the whole run.</summary>
        public static int PropertyToID(string name)
        {
            lock (ids)
            {
                if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1;
                return id;
            }
        }
    }

    /// <summary>
    /// Shader values by property id. The map is replaced on each write, never changed in place, so a copy of the
    /// struct (a copied material or block, or Instantiate's shallow copy) never sees later changes of the other.
    /// </summary>
    internal struct ShaderValues
    {
        private Dictionary<int, object> map;

        public T Get<T>(int id, T fallback) => map != null && map.TryGetValue(id, out object v) && v is T t ? t : fallback;

        public void Set(int id, object value)
        {
            map = map == null ? new Dictionary<int, object>() : new Dictionary<int, object>(map);
            map[id] = value;
        }

        public bool IsEmpty => map == null || map.Count == 0;
    }

    public class Material : Object
    {
        private ShaderValues values;
        internal Renderer instanceOwner;

        /// <summary>A blank asset (Resources).</summary>
        private Material() { }

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            shader = source.shader;
            values = source.values;
            name = source.name;
        }

        public Shader shader { get; set; }

        /// <summary>_Color; white until set.</summary>
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }

        /// <summary>Kept as Unity does, in the _MainTex_ST vector (scale x, y; offset z, w).</summary>
        public Vector2 mainTextureScale
        {
            get { Vector4 st = MainTexSt; return new Vector2(st.x, st.y); }
            set { Vector4 st = MainTexSt; SetVector("_MainTex_ST", new Vector4(value.x, value.y, st.z, st.w)); }
        }

        public Vector2 mainTextureOffset
        {
            get { Vector4 st = MainTexSt; return new Vector2(st.z, st.w); }
            set { Vector4 st = MainTexSt; SetVector("_MainTex_ST", new Vector4(st.x, st.y, value.x, value.y)); }
        }

        private Vector4 MainTexSt => values.Get(Shader.PropertyToID("_MainTex_ST"), new Vector4(1f, 1f, 0f, 0f));

        public void SetColor(int nameID, Color value) => values.Set(nameID, value);
        public void SetColor(string name, Color value) => SetColor(Shader.PropertyToID(name), value);
        public Color GetColor(int nameID) => values.Get(nameID, nameID == Shader.PropertyToID("_Color") ? Color.white : default(Color));
        public Color GetColor(string name) => GetColor(Shader.PropertyToID(name));
        public void SetFloat(int nameID, float value) => values.Set(nameID, value);
        public void SetFloat(string name, float value) => SetFloat(Shader.PropertyToID(name), value);
        public float GetFloat(int nameID) => values.Get(nameID, 0f);
        public float GetFloat(string name) => GetFloat(Shader.PropertyToID(name));
        public void SetVector(int nameID, Vector4 value) => values.Set(nameID, value);
        public void SetVector(string name, Vector4 value) => SetVector(Shader.PropertyToID(name), value);
        public Vector4 GetVector(int nameID) => values.Get(nameID, default(Vector4));
        public Vector4 GetVector(string name) => GetVector(Shader.PropertyToID(name));
        public void SetTexture(int nameID, Texture value) => values.Set(nameID, value);
        public void SetTexture(string name, Texture value) => SetTexture(Shader.PropertyToID(name), value);
        public Texture GetTexture(int nameID) => values.Get<Texture>(nameID, null);
        public Texture GetTexture(string name) => GetTexture(Shader.PropertyToID(name));
    }

    /// <summary>Per-renderer overrides; a renderer keeps a copy of the block given to SetPropertyBlock.</summary>
    public class MaterialPropertyBlock
    {
        internal ShaderValues values;

        public bool isEmpty => values.IsEmpty;
        public void Clear() { values = default; }
        public void SetFloat(int nameID, float value) => values.Set(nameID, value);
        public void SetFloat(string name, float value) => SetFloat(Shader.PropertyToID(name), value);
        public float GetFloat(int nameID) => values.Get(nameID, 0f);
        public float GetFloat(string name) => GetFloat(Shader.PropertyToID(name));
        public void SetColor(int nameID, Color value) => values.Set(nameID, value);
        public void SetColor(string name, Color value) => SetColor(Shader.PropertyToID(name), value);
        public Color GetColor(int nameID) => values.Get(nameID, default(Color));
        public Color GetColor(string name) => GetColor(Shader.PropertyToID(name));
    }
}
