// Stand-in for the Unity engine (UnityEngine): JsonUtility with Unity's field rules, over Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityFields(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            Converters = { new AssetReference() },
        };

        public static string ToJson(object obj, bool prettyPrint = false) =>
            obj == null ? "" : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);

        /// <summary>A new T; keys absent from the JSON keep T's defaults.</summary>
        public static T FromJson<T>(string json) => (T)JsonConvert.DeserializeObject(json, typeof(T), settings);

        internal static void Populate(string json, object target) => JsonConvert.PopulateObject(json, target, settings);

        /// <summary>Public and [SerializeField] fields of serializable types and [SerializeReference] fields (with their value's type),
        /// no properties; ISerializationCallbackReceiver called.</summary>
        sealed class UnityFields : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type type) => Serializer.Fields(type, true).Cast<MemberInfo>().ToList();

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                p.Ignored = false;
                if (IsAsset(p.PropertyType)) p.ShouldSerialize = _ => false;
                // A [SerializeReference] value keeps its own type, as Unity stores a managed reference's class.
                if (member.IsDefined(typeof(SerializeReference), false)) p.TypeNameHandling = p.ItemTypeNameHandling = TypeNameHandling.Auto;
                return p;
            }

            static bool IsAsset(Type t) => typeof(Object).IsAssignableFrom(t)
                || (t.IsArray ? t.GetElementType() : t.IsGenericType ? t.GetGenericArguments().Last() : null) is Type e && IsAsset(e);

            protected override JsonObjectContract CreateObjectContract(Type type)
            {
                var c = base.CreateObjectContract(type);
                if (typeof(ISerializationCallbackReceiver).IsAssignableFrom(type))
                {
                    c.OnSerializingCallbacks.Add((o, _) => ((ISerializationCallbackReceiver)o).OnBeforeSerialize());
                    c.OnDeserializedCallbacks.Add((o, _) => ((ISerializationCallbackReceiver)o).OnAfterDeserialize());
                }
                return c;
            }
        }

        /// <summary>An asset reference (a field of an engine object type, as in a scene or asset file) is read from its
        /// Resources path and loaded as the field's type, so one path gives one object; it is not written.</summary>
        sealed class AssetReference : JsonConverter
        {
            public override bool CanConvert(Type type) => typeof(Object).IsAssignableFrom(type);

            public override bool CanWrite => false;

            public override object ReadJson(JsonReader reader, Type type, object existing, JsonSerializer serializer)
            {
                if (reader.TokenType == JsonToken.String) return Resources.Load((string)reader.Value, type);
                reader.Skip();
                return null;
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => throw new NotSupportedException();
        }
    }
}
