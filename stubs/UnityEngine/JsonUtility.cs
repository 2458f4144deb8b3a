// Stand-in for UnityEngine.JsonUtility, handed on to Newtonsoft.Json with Unity's rules: instance fields that are
// public or [SerializeField] (base class fields first; no properties, statics, readonly or [NonSerialized] fields,
// and only field types Unity can serialize), no constructor called when reading, a null string written as "" and a
// null array/List<T> as [], and a UnityEngine.Object field written as {"instanceID": n} (0 for none) and read back
// through Object.FindByInstanceID (null when gone).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private static readonly JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            ContractResolver = new FieldResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            DateParseHandling = DateParseHandling.None,
        });

        /// <summary>The object's serialized fields as JSON, not indented; "" for null.</summary>
        public static string ToJson(object obj)
        {
            if (obj == null || (obj is Object o && o == null))
            {
                return "";
            }
            var sw = new StringWriter();
            using (var writer = new JsonTextWriter(sw))
            {
                serializer.Serialize(writer, obj);
            }
            return sw.ToString();
        }

        /// <summary>A new instance made without calling a constructor, its fields read from json.</summary>
        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return default;
            }
            if (typeof(Object).IsAssignableFrom(typeof(T)))
            {
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + typeof(T).Name + ".'");
            }
            object result = RuntimeHelpers.GetUninitializedObject(typeof(T));
            try
            {
                using (var reader = new JsonTextReader(new StringReader(json)))
                {
                    serializer.Populate(reader, result);
                }
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
            return (T)result;
        }

        /// <summary>Whether Unity serializes a field of this type.</summary>
        private static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive)
            {
                return t != typeof(IntPtr) && t != typeof(UIntPtr);
            }
            if (t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && IsElementType(t.GetElementType());
            }
            if (IsList(t))
            {
                return IsElementType(t.GetGenericArguments()[0]);
            }
            if (t.IsInterface || t.IsAbstract || t.IsPointer || t.IsByRef || typeof(Delegate).IsAssignableFrom(t))
            {
                return false;
            }
            // decimal, DateTime, Nullable, Dictionary, object and the like are not serialized.
            if (t.Namespace == "System" || (t.Namespace != null && t.Namespace.StartsWith("System.")))
            {
                return false;
            }
            return !typeof(IEnumerable).IsAssignableFrom(t);
        }

        private static bool IsElementType(Type t) => !t.IsArray && !IsList(t) && IsSerializableType(t);

        private static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        private static Type ElementType(Type t) =>
            t.IsArray ? t.GetElementType() : IsList(t) ? t.GetGenericArguments()[0] : null;

        private static bool IsSerialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized
            && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))
            && IsSerializableType(f.FieldType);

        /// <summary>Unity's field rules for every contract; objects are made without a constructor.</summary>
        private sealed class FieldResolver : DefaultContractResolver
        {
            // An engine object is always an object of fields, even one that is IEnumerable (Transform).
            protected override JsonContract CreateContract(Type objectType) =>
                typeof(Object).IsAssignableFrom(objectType) ? CreateObjectContract(objectType) : base.CreateContract(objectType);

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract contract = base.CreateObjectContract(objectType);
                contract.OverrideCreator = null;
                contract.CreatorParameters.Clear();
                contract.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(objectType);
                contract.DefaultCreatorNonPublic = false;
                // Newtonsoft checks a converted value for loops against its container; a reference is only an id.
                contract.ItemReferenceLoopHandling = ReferenceLoopHandling.Serialize;
                return contract;
            }

            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
            {
                var chain = new List<Type>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    chain.Insert(0, t);
                }
                var properties = new List<JsonProperty>();
                foreach (Type t in chain)
                {
                    // The engine's own base classes (Object, Component, MonoBehaviour...) hold no serialized data.
                    if (typeof(Object).IsAssignableFrom(t) && t.Assembly == typeof(Object).Assembly)
                    {
                        continue;
                    }
                    const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic
                        | BindingFlags.DeclaredOnly;
                    foreach (FieldInfo field in t.GetFields(flags))
                    {
                        if (!IsSerialized(field))
                        {
                            continue;
                        }
                        JsonProperty property = CreateProperty(field, memberSerialization);
                        property.PropertyName = field.Name;
                        property.Readable = true;
                        property.Writable = true;
                        property.Ignored = false;
                        property.ValueProvider = new FieldValueProvider(field);
                        // A loop of plain objects is an error rather than endless output.
                        property.ReferenceLoopHandling = ReferenceLoopHandling.Error;
                        Type element = ElementType(field.FieldType);
                        if (typeof(Object).IsAssignableFrom(field.FieldType))
                        {
                            property.Converter = ObjectReferenceConverter.instance;
                            property.ReferenceLoopHandling = ReferenceLoopHandling.Serialize;
                        }
                        else if (element != null && typeof(Object).IsAssignableFrom(element))
                        {
                            property.ItemConverter = ObjectReferenceConverter.instance;
                            property.ItemReferenceLoopHandling = ReferenceLoopHandling.Serialize;
                        }
                        // A derived class's field hides a base class field of the same name.
                        properties.RemoveAll(p => p.PropertyName == field.Name);
                        properties.Add(property);
                    }
                }
                return properties;
            }
        }

        /// <summary>Reads and writes the field; on write, stands a value in for each null Unity never writes.</summary>
        private sealed class FieldValueProvider : IValueProvider
        {
            private readonly FieldInfo field;

            public FieldValueProvider(FieldInfo field)
            {
                this.field = field;
            }

            public void SetValue(object target, object value) => field.SetValue(target, value);

            public object GetValue(object target)
            {
                object value = field.GetValue(target);
                Type type = field.FieldType;
                if (typeof(Object).IsAssignableFrom(type))
                {
                    return value ?? ObjectReferenceConverter.none;
                }
                Type element = ElementType(type);
                if (element != null && typeof(Object).IsAssignableFrom(element))
                {
                    // Null entries must reach the converter too, so they go out as {"instanceID":0}.
                    var items = new List<object>();
                    if (value != null)
                    {
                        foreach (object item in (IEnumerable)value)
                        {
                            items.Add(item ?? ObjectReferenceConverter.none);
                        }
                    }
                    return items;
                }
                if (value != null)
                {
                    return value;
                }
                if (type == typeof(string))
                {
                    return "";
                }
                if (type.IsArray)
                {
                    return Array.CreateInstance(element, 0);
                }
                if (IsList(type))
                {
                    return Activator.CreateInstance(type);
                }
                return null;
            }
        }

        /// <summary>A UnityEngine.Object reference as {"instanceID": n}.</summary>
        private sealed class ObjectReferenceConverter : JsonConverter
        {
            public static readonly ObjectReferenceConverter instance = new ObjectReferenceConverter();

            /// <summary>Written in place of a null reference.</summary>
            public static readonly object none = new object();

            public override bool CanConvert(Type objectType) => typeof(Object).IsAssignableFrom(objectType);

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                int id = value is Object o && o != null ? o.GetInstanceID() : 0;
                writer.WriteStartObject();
                writer.WritePropertyName("instanceID");
                writer.WriteValue(id);
                writer.WriteEndObject();
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue,
                JsonSerializer serializer)
            {
                if (reader.TokenType == JsonToken.Null)
                {
                    return null;
                }
                JToken token = JToken.Load(reader);
                int id = token is JObject jo && jo["instanceID"] != null ? (int)jo["instanceID"] : 0;
                if (id == 0)
                {
                    return null;
                }
                Object found = Object.FindByInstanceID(id);
                return found != null && objectType.IsInstanceOfType(found) ? found : null;
            }
        }
    }
}
