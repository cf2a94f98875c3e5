// Stand-in for UnityEngine's JsonUtility: public and [SerializeField] fields, nested [Serializable]
// classes and structs, arrays and lists, written and read the way Unity's serializer does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions _options = new JsonSerializerOptions
        {
            NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals,
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
        };

        public static string ToJson(object obj, bool prettyPrint = false)
        {
            if (obj == null)
            {
                return "";
            }
            JsonSerializerOptions options = new JsonSerializerOptions(_options) { WriteIndented = prettyPrint };
            return Write(obj, obj.GetType()).ToJsonString(options);
        }

        public static T FromJson<T>(string json)
        {
            return (T)FromJson(json, typeof(T));
        }

        private static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            // When T derives from Object, Read returns the null passed as existing, so the result
            // is null; Unity throws an ArgumentException for such types.
            return Read(JsonNode.Parse(json), type, null);
        }

        private static IEnumerable<FieldInfo> Fields(Type type)
        {
            List<Type> chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType) && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
            {
                chain.Insert(0, t);
            }
            if (chain.Count == 0)
            {
                chain.Add(type);
            }
            foreach (Type t in chain)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = f.IsPublic ? !f.IsDefined(typeof(NonSerializedAttribute), false) : f.IsDefined(typeof(SerializeField), false);
                    if (serialized && !f.IsInitOnly && Serializable(f.FieldType))
                    {
                        yield return f;
                    }
                }
            }
        }

        private static Type ElementType(Type t)
        {
            if (t.IsArray)
            {
                return t.GetElementType();
            }
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
        }

        private static bool Serializable(Type t)
        {
            Type e = ElementType(t);
            if (e != null)
            {
                return ElementType(e) == null && Serializable(e);
            }
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (!t.IsAbstract && !t.IsInterface && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t)
                    && (t.IsDefined(typeof(SerializableAttribute), false) || (t.IsValueType && t.Namespace == "UnityEngine")));
        }

        private static JsonNode Write(object v, Type t)
        {
            if (t == typeof(string))
            {
                return JsonValue.Create((string)v ?? "");
            }
            if (t.IsEnum)
            {
                return JsonValue.Create(Convert.ToInt64(v));
            }
            if (t.IsPrimitive)
            {
                return JsonSerializer.SerializeToNode(v, t, _options);
            }
            Type e = ElementType(t);
            if (e != null)
            {
                JsonArray array = new JsonArray();
                if (v != null)
                {
                    foreach (object item in (IEnumerable)v)
                    {
                        array.Add(Write(item, e));
                    }
                }
                return array;
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                return new JsonObject { ["instanceID"] = v == null ? 0 : ((Object)v).GetInstanceID() };
            }
            JsonObject obj = new JsonObject();
            if (v == null)
            {
                v = Activator.CreateInstance(t, true);
            }
            foreach (FieldInfo f in Fields(t))
            {
                obj[f.Name] = Write(f.GetValue(v), f.FieldType);
            }
            return obj;
        }

        private static object Read(JsonNode node, Type t, object existing)
        {
            if (node == null)
            {
                return existing;
            }
            if (t == typeof(string))
            {
                return node.GetValue<string>();
            }
            if (t.IsEnum)
            {
                return Enum.ToObject(t, node.Deserialize<long>(_options));
            }
            if (t.IsPrimitive)
            {
                return node.Deserialize(t, _options);
            }
            Type e = ElementType(t);
            if (e != null)
            {
                JsonArray array = node.AsArray();
                IList list = t.IsArray ? (IList)Array.CreateInstance(e, array.Count) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < array.Count; i++)
                {
                    object item = Read(array[i], e, null);
                    if (t.IsArray)
                    {
                        list[i] = item;
                    }
                    else
                    {
                        list.Add(item);
                    }
                }
                return list;
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                return existing;
            }
            object target = existing ?? Activator.CreateInstance(t, true);
            JsonObject obj = node.AsObject();
            foreach (FieldInfo f in Fields(t))
            {
                JsonNode value;
                if (obj.TryGetPropertyValue(f.Name, out value))
                {
                    f.SetValue(target, Read(value, f.FieldType, f.GetValue(target)));
                }
            }
            return target;
        }
    }
}
