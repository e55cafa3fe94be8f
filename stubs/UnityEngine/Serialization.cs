// Stand-in for Unity's serializer rules, JsonUtility and ISerializationCallbackReceiver (Unity engine), through Newtonsoft.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using StandIn;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's field serialization with Newtonsoft.Json, and Serial.Fields picks and
    /// caches the serialized fields of a type for both writing and reading. JsonUtility.ToJson
    /// writes through a serializer whose Resolver limits members to those fields and writes object
    /// references as instance IDs. FromJson and FromJsonOverwrite parse a JObject and hand it to
    /// Serial.Fill, which reads each value by its field type through Read. After filling,
    /// CreateNulls swaps null strings, lists, arrays and [Serializable] objects for blank ones.
    /// CopyInto serves Instantiate by deep-copying fields and remapping references into the copied
    /// tree, and nesting of composite objects stops at a depth of ten.
    /// </summary>
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            if (obj == null)
            {
                return "";
            }
            StringWriter writer = new StringWriter();
            Serial.Json.Serialize(writer, obj);
            return writer.ToString();
        }

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrWhiteSpace(json))
            {
                return default;
            }
            if (typeof(Object).IsAssignableFrom(typeof(T)))
            {
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + typeof(T).Name + ".'");
            }
            object target = Serial.NewInstance(typeof(T));
            Serial.Fill(target, Parse(json), null, 0);
            return (T)target;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (objectToOverwrite == null)
            {
                throw new ArgumentNullException(nameof(objectToOverwrite));
            }
            if (!string.IsNullOrWhiteSpace(json))
            {
                Serial.Fill(objectToOverwrite, Parse(json), null, 0);
            }
        }

        static JObject Parse(string json)
        {
            try
            {
                return JObject.Parse(json);
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message);
            }
        }
    }
}

namespace StandIn
{
    using UnityEngine;
    using Object = UnityEngine.Object;

    // Unity's serializer rules: which fields are serialized, how values are read from JSON, created when null, and copied.
    internal static class Serial
    {
        const int MaxDepth = 10;
        static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();

        internal static readonly JsonSerializer Json = JsonSerializer.Create(new JsonSerializerSettings
        {
            ContractResolver = new Resolver(),
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        });

        // Public or [SerializeField] instance fields, base classes first, not static/const/readonly/[NonSerialized], of a serializable type.
        internal static FieldInfo[] Fields(Type t)
        {
            lock (s_fields)
            {
                if (s_fields.TryGetValue(t, out FieldInfo[] cached))
                {
                    return cached;
                }
                List<Type> chain = new List<Type>();
                for (Type b = t; b != null && b != typeof(object) && !IsSystem(b); b = b.BaseType)
                {
                    chain.Insert(0, b);
                }
                List<FieldInfo> list = new List<FieldInfo>();
                HashSet<string> names = new HashSet<string>();
                foreach (Type b in chain)
                {
                    foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false) || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)))
                        {
                            continue;
                        }
                        // A field whose name a base class already serialized is skipped without a
                        // word in this stub; Unity reports such a duplicate name as an error.
                        if (IsSerializable(f.FieldType) && names.Add(f.Name))
                        {
                            list.Add(f);
                        }
                    }
                }
                return s_fields[t] = list.ToArray();
            }
        }

        static bool IsSystem(Type t) { return t.Namespace != null && (t.Namespace == "System" || t.Namespace.StartsWith("System.")); }

        internal static bool IsObject(Type t) { return typeof(Object).IsAssignableFrom(t); }

        static bool IsSerializable(Type t)
        {
            if ((t.IsPrimitive && t != typeof(IntPtr) && t != typeof(UIntPtr)) || t == typeof(string) || t.IsEnum || IsObject(t))
            {
                return true;
            }
            Type el = Element(t);
            if (el != null)
            {
                return Element(el) == null && IsSerializable(el);
            }
            return IsComposite(t);
        }

        // List<T> or T[] -> T; else null.
        internal static Type Element(Type t)
        {
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 ? t.GetElementType() : null;
            }
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
        }

        // A [Serializable] class or struct of the project, or a Unity value type (Vector3, Color, Rect, ...).
        internal static bool IsComposite(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t.IsAbstract || t.IsInterface || t.ContainsGenericParameters || IsSystem(t) || IsObject(t)
                || typeof(Delegate).IsAssignableFrom(t) || t == typeof(string) || t.IsArray || t.IsPointer)
            {
                return false;
            }
            bool serializable = t.IsDefined(typeof(SerializableAttribute), false);
            return serializable || (t.IsValueType && IsUnityValue(t));
        }

        /// <summary>
        /// Every UnityEngine struct counts here, while Unity serializes only a fixed set of its
        /// built-in types, such as vectors, colors and rects.
        /// </summary>
        static bool IsUnityValue(Type t) { return t.IsValueType && t.Namespace != null && t.Namespace.StartsWith("UnityEngine"); }

        internal static object NewInstance(Type t)
        {
            if (t.IsValueType)
            {
                return Activator.CreateInstance(t);
            }
            ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (ctor != null)
            {
                try
                {
                    return ctor.Invoke(null);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException ?? e);
                }
            }
            object o = RuntimeHelpers.GetUninitializedObject(t);
            if (o is Object uo)
            {
                Engine.Track(uo);
            }
            return o;
        }

        // The value a null serialized field gets: "", an empty List/array, a fresh [Serializable] object; else null/default.
        static object Blank(Type t, int depth)
        {
            if (t == typeof(string))
            {
                return "";
            }
            Type el = Element(t);
            if (el != null)
            {
                return t.IsArray ? Array.CreateInstance(el, 0) : Activator.CreateInstance(t);
            }
            if (IsComposite(t) && depth < MaxDepth)
            {
                object o = NewInstance(t);
                CreateNulls(o, depth + 1);
                (o as ISerializationCallbackReceiver)?.OnAfterDeserialize();
                return o;
            }
            return t.IsValueType ? Activator.CreateInstance(t) : null;
        }

        // Unity's rule: serialized strings, lists, arrays and [Serializable] objects are never null.
        internal static void CreateNulls(object target, int depth)
        {
            if (depth >= MaxDepth)
            {
                return;
            }
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                Type t = f.FieldType;
                if (IsObject(t) || t.IsPrimitive || t.IsEnum || (t.IsValueType && IsUnityValue(t)))
                {
                    continue;
                }
                object v = f.GetValue(target);
                if (v == null)
                {
                    f.SetValue(target, Blank(t, depth));
                }
                else if (IsComposite(t))
                {
                    CreateNulls(v, depth + 1);
                    if (t.IsValueType)
                    {
                        f.SetValue(target, v);
                    }
                }
                else if (Element(t) is Type el && IsComposite(el) && !el.IsValueType)
                {
                    IList list = (IList)v;
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (list[i] == null)
                        {
                            list[i] = Blank(el, depth + 1);
                        }
                        else
                        {
                            CreateNulls(list[i], depth + 1);
                        }
                    }
                }
            }
        }

        static FieldInfo FieldNamed(FieldInfo[] fields, string key)
        {
            foreach (FieldInfo f in fields)
            {
                if (f.Name == key)
                {
                    return f;
                }
            }
            foreach (FieldInfo f in fields)
            {
                foreach (UnityEngine.Serialization.FormerlySerializedAsAttribute a in f.GetCustomAttributes(typeof(UnityEngine.Serialization.FormerlySerializedAsAttribute), false))
                {
                    if (a.oldName == key)
                    {
                        return f;
                    }
                }
            }
            return null;
        }

        // Sets serialized fields from a JSON object; the loader (ctx) also resolves references and takes public properties.
        internal static void Fill(object target, JObject json, Loader ctx, int depth)
        {
            Type t = target.GetType();
            FieldInfo[] fields = Fields(t);
            foreach (JProperty p in json.Properties())
            {
                if (p.Name == "$type")
                {
                    continue;
                }
                FieldInfo f = FieldNamed(fields, p.Name);
                if (f != null)
                {
                    f.SetValue(target, Read(f.FieldType, p.Value, f.GetValue(target), ctx, depth));
                    continue;
                }
                if (ctx == null)
                {
                    continue;
                }
                // Unity's serializer only ever sets fields; setting public properties is something
                // the loader adds.
                if (SetProperty(target, t.GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public), p.Value, ctx, depth))
                {
                    continue;
                }
                ctx.Warn(t.Name + " has no serialized field '" + p.Name + "'");
            }
            CreateNulls(target, depth);
            (target as ISerializationCallbackReceiver)?.OnAfterDeserialize();
        }

        // The loader's fallback for a key that is no serialized field: a public settable property, or a get-only one
        // holding a [Serializable] object (filled in place).
        internal static bool SetProperty(object target, PropertyInfo prop, JToken value, Loader ctx, int depth)
        {
            if (prop == null || prop.GetIndexParameters().Length > 0)
            {
                return false;
            }
            bool canSet = prop.SetMethod != null && prop.SetMethod.IsPublic;
            bool canGet = prop.GetMethod != null && prop.GetMethod.IsPublic;
            if (!canSet && !(canGet && IsComposite(prop.PropertyType) && !prop.PropertyType.IsValueType))
            {
                return false;
            }
            try
            {
                object current = canGet ? prop.GetValue(target) : null;
                object read = Read(prop.PropertyType, value, current, ctx, depth);
                if (canSet)
                {
                    prop.SetValue(target, read);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            return true;
        }

        internal static object Read(Type t, JToken token, object existing, Loader ctx, int depth)
        {
            if (IsObject(t))
            {
                return ctx?.Reference(t, token);
            }
            if (token == null || token.Type == JTokenType.Null)
            {
                return Blank(t, depth);
            }
            Type el = Element(t);
            if (el != null)
            {
                if (!(token is JArray arr))
                {
                    ctx?.Warn("a list is expected for " + t.Name + ", not " + token.Type);
                    return Blank(t, depth);
                }
                IList list = t.IsArray ? Array.CreateInstance(el, arr.Count) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < arr.Count; i++)
                {
                    object item = Read(el, arr[i], null, ctx, depth);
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
            if (IsComposite(t))
            {
                if (!(token is JObject obj))
                {
                    ctx?.Warn("an object is expected for " + t.Name + ", not " + token.Type);
                    return existing ?? Blank(t, depth);
                }
                if (depth >= MaxDepth)
                {
                    return existing;
                }
                object target = existing ?? NewInstance(t);
                Fill(target, obj, ctx, depth + 1);
                return target;
            }
            try
            {
                return token.ToObject(t, Json);
            }
            catch (Exception e) when (e is JsonException || e is FormatException || e is InvalidCastException || e is ArgumentException)
            {
                ctx?.Warn("can't read " + token + " as " + t.Name);
                return existing ?? (t.IsValueType ? Activator.CreateInstance(t) : null);
            }
        }

        // Copies the serialized fields (Instantiate): values deep, references into the copied tree mapped to the copies.
        internal static void CopyInto(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            (src as ISerializationCallbackReceiver)?.OnBeforeSerialize();
            foreach (FieldInfo f in Fields(src.GetType()))
            {
                f.SetValue(dst, Copy(f.GetValue(src), f.FieldType, map, depth));
            }
            (dst as ISerializationCallbackReceiver)?.OnAfterDeserialize();
        }

        static object Copy(object v, Type t, Dictionary<Object, Object> map, int depth)
        {
            if (IsObject(t))
            {
                return v is Object o && map.TryGetValue(o, out Object copy) ? copy : v;
            }
            if (v == null)
            {
                return Blank(t, depth);
            }
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || IsUnityValue(t))
            {
                return v;
            }
            Type el = Element(t);
            if (el != null)
            {
                IList src = (IList)v;
                IList dst = t.IsArray ? Array.CreateInstance(el, src.Count) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < src.Count; i++)
                {
                    object item = Copy(src[i], el, map, depth);
                    if (t.IsArray)
                    {
                        dst[i] = item;
                    }
                    else
                    {
                        dst.Add(item);
                    }
                }
                return dst;
            }
            if (depth >= MaxDepth)
            {
                return null;
            }
            object copyOf = NewInstance(v.GetType());
            CopyInto(v, copyOf, map, depth + 1);
            return copyOf;
        }

        // Newtonsoft contracts with Unity's field rules; object references are written as {"instanceID":n} like JsonUtility.
        sealed class Resolver : DefaultContractResolver
        {
            protected override JsonContract CreateContract(Type objectType)
            {
                if (IsObject(objectType) || IsComposite(objectType) || (!IsSystem(objectType) && !objectType.IsPrimitive && !objectType.IsEnum && !objectType.IsArray))
                {
                    JsonObjectContract contract = CreateObjectContract(objectType);
                    if (typeof(ISerializationCallbackReceiver).IsAssignableFrom(objectType))
                    {
                        contract.OnSerializingCallbacks.Add((o, c) => ((ISerializationCallbackReceiver)o).OnBeforeSerialize());
                        contract.OnDeserializedCallbacks.Add((o, c) => ((ISerializationCallbackReceiver)o).OnAfterDeserialize());
                    }
                    return contract;
                }
                return base.CreateContract(objectType);
            }

            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                return new List<MemberInfo>(Fields(objectType));
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = true;
                p.Writable = true;
                p.Ignored = false;
                Type t = ((FieldInfo)member).FieldType;
                if (IsObject(t))
                {
                    p.Converter = RefConverter.Instance;
                }
                else if (Element(t) is Type el && IsObject(el))
                {
                    p.ItemConverter = RefConverter.Instance;
                }
                return p;
            }
        }

        sealed class RefConverter : JsonConverter
        {
            internal static readonly RefConverter Instance = new RefConverter();

            public override bool CanConvert(Type objectType) { return IsObject(objectType); }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                writer.WriteStartObject();
                writer.WritePropertyName("instanceID");
                writer.WriteValue(value is Object o && o != null ? o.GetInstanceID() : 0);
                writer.WriteEndObject();
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                JToken.Load(reader);
                return null;
            }
        }
    }
}
