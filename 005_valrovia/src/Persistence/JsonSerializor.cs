using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;

namespace VALROVIA.Persistence
{
    /// <summary>
    /// JSON through Newtonsoft.Json, writing what Unity serializes: public fields and the private
    /// ones marked [SerializeField] or [SerializeReference], not properties, not [NonSerialized] or
    /// [JsonIgnore] fields. A value whose type differs from the declared one carries its type, so
    /// subtypes and the values of an object dictionary read back as they were. A value whose type
    /// no longer exists reads back as null, with a warning.
    /// </summary>
    public class JsonSerializor : ISerializor<string>
    {
        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityFieldsContractResolver(),
            TypeNameHandling = TypeNameHandling.Auto,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            Error = OnError,
        };

        public string Serialize(object value)
        {
            return JsonConvert.SerializeObject(value, settings);
        }

        public T Deserialize<T>(string data)
        {
            return JsonConvert.DeserializeObject<T>(data, settings);
        }

        private static void OnError(object sender, Newtonsoft.Json.Serialization.ErrorEventArgs args)
        {
            // Broken JSON still throws; an unknown type or a mismatched value inside is skipped.
            if (args.ErrorContext.Error is JsonSerializationException && !string.IsNullOrEmpty(args.ErrorContext.Path))
            {
                Debug.LogWarning($"JsonSerializor: skipped {args.ErrorContext.Path}: {args.ErrorContext.Error.Message}");
                args.ErrorContext.Handled = true;
            }
        }

        private class UnityFieldsContractResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var members = new List<MemberInfo>();
                var names = new HashSet<string>();
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (var type = objectType; type != null && type != typeof(object); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(flags))
                    {
                        if (IsSerialized(field) && names.Add(field.Name))
                        {
                            members.Add(field);
                        }
                    }
                }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                return property;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                var contract = base.CreateObjectContract(objectType);
                // Like Unity, a type without a parameterless constructor is made blank.
                if (contract.DefaultCreator == null && !objectType.IsAbstract && !objectType.IsInterface)
                {
                    contract.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(objectType);
                }
                return contract;
            }

            /// <summary>
            /// Engine objects are references Unity keeps apart from the data, so they are left out,
            /// as are delegates.
            /// </summary>
            private static bool IsSerialized(FieldInfo field)
            {
                if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute)) || field.IsDefined(typeof(JsonIgnoreAttribute), true))
                {
                    return false;
                }
                if (typeof(Delegate).IsAssignableFrom(field.FieldType) || typeof(UnityEngine.Object).IsAssignableFrom(field.FieldType))
                {
                    return false;
                }
                return field.IsPublic || field.IsDefined(typeof(SerializeField), true) || field.IsDefined(typeof(SerializeReference), true);
            }
        }
    }
}
