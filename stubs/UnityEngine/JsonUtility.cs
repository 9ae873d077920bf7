// Stands in for the engine's JsonUtility. Here: System.Text.Json over public fields only (the engine's
// rule: properties are not saved, [NonSerialized] fields neither). FromJsonOverwrite sets the fields named
// in the JSON on an existing object and leaves the others as they are.
using System;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions compact = MakeOptions(false);
        static readonly JsonSerializerOptions pretty = MakeOptions(true);

        static JsonSerializerOptions MakeOptions(bool indented)
        {
            DefaultJsonTypeInfoResolver resolver = new DefaultJsonTypeInfoResolver();
            resolver.Modifiers.Add(FieldsOnly);
            return new JsonSerializerOptions
            {
                IncludeFields = true,
                WriteIndented = indented,
                AllowTrailingCommas = true,
                ReadCommentHandling = JsonCommentHandling.Skip,
                TypeInfoResolver = resolver,
            };
        }

        /// <summary>
        /// Only public instance fields survive here, unlike Unity, which also writes and reads
        /// private fields marked [SerializeField].
        /// </summary>
        static void FieldsOnly(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object) return;
            for (int i = info.Properties.Count - 1; i >= 0; i--)
            {
                ICustomAttributeProvider member = info.Properties[i].AttributeProvider;
                if (!(member is FieldInfo field) || field.IsDefined(typeof(NonSerializedAttribute), false))
                    info.Properties.RemoveAt(i);
            }
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (typeof(Object).IsAssignableFrom(type))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            return JsonSerializer.Deserialize(json, type, compact);
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            Type type = objectToOverwrite.GetType();
            using JsonDocument doc = JsonDocument.Parse(json,
                new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
            foreach (JsonProperty p in doc.RootElement.EnumerateObject())
            {
                FieldInfo field = type.GetField(p.Name, BindingFlags.Public | BindingFlags.Instance);
                if (field == null || field.IsDefined(typeof(NonSerializedAttribute), false) || field.IsInitOnly) continue;
                field.SetValue(objectToOverwrite, p.Value.Deserialize(field.FieldType, compact));
            }
        }

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            return JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? pretty : compact);
        }
    }
}
