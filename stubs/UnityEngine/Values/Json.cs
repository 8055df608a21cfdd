// Stand-in for UnityEngine.JsonUtility (Unity engine, not available here); hands on to Newtonsoft.Json with Unity's rules.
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
            ContractResolver = new UnityFieldResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            Formatting = Formatting.None,
        };
        /// <summary>
        /// A primitive such as 5 is written here as 5; Unity's ToJson writes an empty object for
        /// it, as it serializes the value's fields.
        /// </summary>
        public static string ToJson(object obj) => obj == null ? "" : JsonConvert.SerializeObject(obj, settings);
        // A new T keeps its initializer values for keys the text lacks.
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, settings);

        // Public fields and [SerializeField] private ones of serializable types, base class first; never properties.
        // Null strings and arrays/lists are written as "" and [] as Unity does.
        class UnityFieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type t)
            {
                var chain = new List<Type>();
                for (var b = t; b != null && b != typeof(object) && b != typeof(ValueType); b = b.BaseType) chain.Insert(0, b);
                return chain.SelectMany(b => b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    .Where(f => !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Serializable(f.FieldType))
                    .Cast<MemberInfo>().ToList();
            }
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization ms)
            {
                var p = base.CreateProperty(member, ms);
                p.Readable = p.Writable = true;
                var f = (FieldInfo)member;
                // Only strings, arrays and lists are given a non-null value, so a null field of a
                // serializable class type is written as null here; Unity writes an instance with
                // default field values instead.
                if (f.FieldType == typeof(string) || f.FieldType.IsArray || IsList(f.FieldType)) p.ValueProvider = new NotNull(f);
                return p;
            }
            static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
            static bool Serializable(Type t)
            {
                if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return t != typeof(IntPtr) && t != typeof(UIntPtr);
                if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && Serializable(t.GetElementType());
                if (IsList(t)) return Serializable(t.GetGenericArguments()[0]);
                if (t.IsGenericType || t.IsAbstract || t.IsInterface || typeof(Object).IsAssignableFrom(t) || t.Namespace == "System") return false;
                return t.IsSerializable || (t.IsValueType && t.Namespace == "UnityEngine");
            }
        }

        class NotNull : IValueProvider
        {
            readonly FieldInfo f;
            public NotNull(FieldInfo f) { this.f = f; }
            public void SetValue(object target, object value) => f.SetValue(target, value);
            public object GetValue(object target)
            {
                var v = f.GetValue(target);
                if (v != null) return v;
                if (f.FieldType == typeof(string)) return "";
                return f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType);
            }
        }
    }
}
