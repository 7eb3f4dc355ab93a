// Replacement for Zenject: InjectTypeInfo, what the container constructs and fills on a type (read by reflection, or
// taken from a type's own static __zenCreateInjectTypeInfo method where it has one).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Zenject
{
    /// <summary>One thing to inject: a constructor or method parameter, a field or a property.</summary>
    public class InjectableInfo
    {
        internal readonly Type MemberType;
        internal readonly object Identifier;
        internal readonly bool Optional;
        internal readonly bool Local;
        internal readonly object DefaultValue;

        /// <summary>
        /// Unlike Zenject's InjectableInfo, this one keeps no member name and holds only a Local
        /// flag where Zenject keeps the inject source; its fields and constructor are internal,
        /// where Zenject's are public.
        /// </summary>
        internal InjectableInfo(Type memberType, object identifier, bool optional, bool local, object defaultValue)
        {
            MemberType = memberType;
            Identifier = identifier;
            Optional = optional;
            Local = local;
            DefaultValue = defaultValue;
        }
    }

    /// <summary>The injection points a type declares itself; its base types have their own.</summary>
    public class InjectTypeInfo
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, InjectTypeInfo> cache = new Dictionary<Type, InjectTypeInfo>();

        internal readonly Type Type;
        internal readonly InjectConstructorInfo Constructor;
        internal readonly InjectMethodInfo[] Methods;
        internal readonly InjectMemberInfo[] Members;

        public InjectTypeInfo(Type type, InjectConstructorInfo constructor, InjectMethodInfo[] methods, InjectMemberInfo[] members)
        {
            Type = type;
            Constructor = constructor;
            Methods = methods;
            Members = members;
        }

        public class InjectConstructorInfo
        {
            internal readonly Func<object[], object> Factory;
            internal readonly InjectableInfo[] Parameters;

            public InjectConstructorInfo(Func<object[], object> factory, InjectableInfo[] parameters)
            {
                Factory = factory;
                Parameters = parameters;
            }
        }

        public class InjectMethodInfo
        {
            internal readonly Action<object, object[]> Action;
            internal readonly InjectableInfo[] Parameters;

            internal InjectMethodInfo(Action<object, object[]> action, InjectableInfo[] parameters)
            {
                Action = action;
                Parameters = parameters;
            }
        }

        public class InjectMemberInfo
        {
            internal readonly InjectableInfo Info;
            internal readonly Action<object, object> Setter;

            internal InjectMemberInfo(InjectableInfo info, Action<object, object> setter)
            {
                Info = info;
                Setter = setter;
            }
        }

        internal static InjectTypeInfo Of(Type type)
        {
            if (!cache.TryGetValue(type, out var info))
                cache[type] = info = Read(type);
            return info;
        }

        static InjectTypeInfo Read(Type type)
        {
            var baked = type.GetMethod("__zenCreateInjectTypeInfo", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (baked != null)
                return (InjectTypeInfo)baked.Invoke(null, BindingFlags.DoNotWrapExceptions, null, null, null);
            var fields = type.GetFields(Declared).Where(Marked)
                .Select(f => new InjectMemberInfo(Describe(f, f.FieldType, null), f.SetValue));
            var properties = type.GetProperties(Declared).Where(Marked)
                .Select(p => new InjectMemberInfo(Describe(p, p.PropertyType, null),
                    (o, v) => p.SetValue(o, v, BindingFlags.DoNotWrapExceptions, null, null, null)));
            // An [Inject] override whose base method is [Inject] too is called once, through the base entry.
            var methods = type.GetMethods(Declared)
                .Where(m => Marked(m) && (m.GetBaseDefinition().DeclaringType == type || !Marked(m.GetBaseDefinition())))
                .Select(m => new InjectMethodInfo((o, a) => m.Invoke(o, BindingFlags.DoNotWrapExceptions, null, a, null), Parameters(m)));
            return new InjectTypeInfo(type, ChooseConstructor(type), methods.ToArray(), fields.Concat(properties).ToArray());
        }

        static bool Marked(MemberInfo m) => m.IsDefined(typeof(InjectAttributeBase), false);

        /// <summary>The [Inject] constructor, else the public one with the fewest parameters; none for engine objects.</summary>
        static InjectConstructorInfo ChooseConstructor(Type type)
        {
            if (type.IsAbstract || type.IsValueType || typeof(UnityEngine.Object).IsAssignableFrom(type)) return null;
            var all = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            var ctor = all.FirstOrDefault(Marked) ?? all.Where(c => c.IsPublic).OrderBy(c => c.GetParameters().Length).FirstOrDefault();
            return ctor == null ? null
                : new InjectConstructorInfo(a => ctor.Invoke(BindingFlags.DoNotWrapExceptions, null, a, null), Parameters(ctor));
        }

        static InjectableInfo[] Parameters(MethodBase m) => m.GetParameters().Select(p => Describe(p, p.ParameterType, p)).ToArray();

        static InjectableInfo Describe(ICustomAttributeProvider member, Type type, ParameterInfo parameter)
        {
            var a = (InjectAttributeBase)member.GetCustomAttributes(typeof(InjectAttributeBase), false).FirstOrDefault();
            var hasDefault = parameter != null && parameter.HasDefaultValue;
            var defaultValue = hasDefault ? parameter.DefaultValue : type.IsValueType ? Activator.CreateInstance(type) : null;
            return new InjectableInfo(type, a?.Id, (a?.Optional ?? false) || hasDefault, a is InjectLocalAttribute, defaultValue);
        }
    }
}
