// Stand-in for UnityEngine.JsonUtility on Newtonsoft.Json, following Unity's serializer rules:
// fields only (public, or [SerializeField] of any access, in base classes too; not static, readonly
// or [NonSerialized]) whose type Unity can serialize: primitives, string, enums (as integers),
// [Serializable] classes/structs, Unity value types, and one-level List<T>/T[] of those. No properties,
// dictionaries or object references. ToJson writes null strings/lists/classes as empty values;
// FromJsonOverwrite keeps fields missing from the JSON and replaces lists and arrays whole.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializerSettings Reading = Make(false), Writing = Make(true);

        static JsonSerializerSettings Make(bool writing) => new JsonSerializerSettings
        {
            ContractResolver = new UnityContractResolver { writing = writing },
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        };

        public static string ToJson(object obj)
        {
            if (obj == null) return "";
            Type t = obj.GetType();
            if (t.IsPrimitive || obj is string || obj is IEnumerable) return "{}";
            return JsonConvert.SerializeObject(obj, Formatting.None, Writing);
        }

        /// <summary>
        /// Types derived from UnityEngine.Object are not refused here, while Unity's FromJson
        /// throws an ArgumentException for them and only makes plain classes and structs.
        /// </summary>
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, Reading);

        public static void FromJsonOverwrite(string json, object objectToOverwrite) => JsonConvert.PopulateObject(json, objectToOverwrite, Reading);

        class UnityContractResolver : DefaultContractResolver
        {
            internal bool writing;

            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var members = new List<MemberInfo>();
                var levels = new List<Type>();
                for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
                {
                    // Engine base classes (Object, Component, MonoBehaviour...) hold no serialized data.
                    if (typeof(Object).IsAssignableFrom(t) && t.Namespace != null && t.Namespace.StartsWith("UnityEngine")) break;
                    levels.Insert(0, t);
                }
                foreach (Type t in levels)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0
                            && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                            && IsSerializable(f.FieldType, true))
                            members.Add(f);
                return members;
            }

            // Like Unity, a class without a parameterless constructor is made without running one.
            protected override JsonObjectContract CreateObjectContract(Type t)
            {
                JsonObjectContract c = base.CreateObjectContract(t);
                if (!t.IsValueType && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
                    c.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(t);
                return c;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                p.Ignored = false;
                Type t = ((FieldInfo)member).FieldType;
                bool collection = t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
                p.ObjectCreationHandling = collection ? ObjectCreationHandling.Replace : ObjectCreationHandling.Auto;
                if (writing && !t.IsValueType) p.ValueProvider = new NullAsEmpty(p.ValueProvider, t);
                return p;
            }

            static bool IsSerializable(Type t, bool allowCollection)
            {
                if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
                if (allowCollection && t.IsArray && t.GetArrayRank() == 1) return IsSerializable(t.GetElementType(), false);
                if (allowCollection && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0], false);
                if (typeof(Object).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface || t.IsArray) return false;
                return t.IsDefined(typeof(SerializableAttribute), false) && !typeof(IEnumerable).IsAssignableFrom(t);
            }
        }

        class NullAsEmpty : IValueProvider
        {
            readonly IValueProvider inner;
            readonly Type type;
            public NullAsEmpty(IValueProvider inner, Type type) { this.inner = inner; this.type = type; }
            public void SetValue(object target, object value) => inner.SetValue(target, value);
            public object GetValue(object target)
            {
                object v = inner.GetValue(target);
                if (v != null) return v;
                if (type == typeof(string)) return "";
                if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
                return Activator.CreateInstance(type, true);
            }
        }
    }
}
