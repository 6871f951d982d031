// Stand-in for Unity's serializer, written from what the game relies on: serialized fields get
// inspector defaults ("" strings, empty arrays, created [Serializable] objects), and JsonUtility
// reads and writes the same fields. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    static class Serialization
    {
        static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

        internal static FieldInfo[] Fields(Type t)
        {
            if (!cache.TryGetValue(t, out FieldInfo[] fs))
            {
                var list = new List<FieldInfo>();
                // Only public fields pass the filter, so a private field marked SerializeField is
                // left out, unlike Unity, which serializes it.
                for (Type x = t; x != null && x != typeof(object) && x != typeof(Object) && x != typeof(Component) && x != typeof(Behaviour) && x != typeof(MonoBehaviour); x = x.BaseType)
                    list.InsertRange(0, x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => f.IsPublic && !f.IsInitOnly && !f.IsNotSerialized && Serializable(f.FieldType)));
                cache[t] = fs = list.ToArray();
            }
            return fs;
        }

        static bool Serializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && Serializable(t.GetElementType());
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || Plain(t) || t.Namespace == "UnityEngine" && t.IsValueType;
        }

        /// <summary>
        /// Types from the core library fail this test, so List&lt;T&gt; fields are neither
        /// serialized nor given defaults here, unlike Unity, which serializes List&lt;T&gt;.
        /// </summary>
        static bool Plain(Type t) => t.IsSerializable && t.IsClass && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && t != typeof(string) && t.Assembly != typeof(object).Assembly;

        /// <summary>Inspector defaults: null strings become "", null arrays empty, null serializable objects created.</summary>
        internal static void FillDefaults(object o, bool top = true) => FillDefaults(o, 0);

        static void FillDefaults(object o, int depth)
        {
            if (o == null || depth > 7) return;
            foreach (FieldInfo f in Fields(o.GetType()))
            {
                object v = f.GetValue(o);
                Type t = f.FieldType;
                if (t == typeof(string)) { if (v == null) f.SetValue(o, ""); }
                else if (t.IsArray)
                {
                    if (v == null) f.SetValue(o, v = Array.CreateInstance(t.GetElementType(), 0));
                    Type e = t.GetElementType();
                    var a = (Array)v;
                    for (int i = 0; i < a.Length; i++)
                    {
                        if (e == typeof(string) && a.GetValue(i) == null) a.SetValue("", i);
                        else if (Plain(e)) { if (a.GetValue(i) == null) a.SetValue(Activator.CreateInstance(e), i); FillDefaults(a.GetValue(i), depth + 1); }
                    }
                }
                else if (Plain(t)) { if (v == null) f.SetValue(o, v = Activator.CreateInstance(t)); FillDefaults(v, depth + 1); }
            }
        }

        static string Num(object v) => v is float f ? f.ToString("R", CultureInfo.InvariantCulture) : v is double d ? d.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(v, CultureInfo.InvariantCulture);

        internal static JsonNode ToNode(object v, int depth)
        {
            switch (v)
            {
                case null: return null;
                case string s: return JsonValue.Create(s);
                case bool b: return JsonValue.Create(b);
                case Enum e: return JsonValue.Create(Convert.ToInt32(e));
                case Object o: return new JsonObject { ["instanceID"] = o.GetInstanceID() };
                case Array a:
                    var arr = new JsonArray();
                    foreach (object x in a) arr.Add(ToNode(x ?? Default(a.GetType().GetElementType()), depth + 1));
                    return arr;
            }
            Type t = v.GetType();
            if (t.IsPrimitive) return JsonNode.Parse(Num(v));
            var obj = new JsonObject();
            if (depth > 10) return obj;
            foreach (FieldInfo f in t.IsValueType && t.Namespace == "UnityEngine" ? t.GetFields(BindingFlags.Instance | BindingFlags.Public) : Fields(t))
                obj[f.Name] = ToNode(f.GetValue(v) ?? Default(f.FieldType), depth + 1);
            return obj;
        }

        static object Default(Type t) => t == typeof(string) ? "" : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : Plain(t) ? Activator.CreateInstance(t) : null;

        internal static void Fill(object o, JsonObject node)
        {
            FieldInfo[] fs = o.GetType().IsValueType && o.GetType().Namespace == "UnityEngine" ? o.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public) : Fields(o.GetType());
            foreach (FieldInfo f in fs)
                if (node.TryGetPropertyValue(f.Name, out JsonNode n)) f.SetValue(o, Read(n, f.FieldType, f.GetValue(o)));
        }

        static object Read(JsonNode n, Type t, object current)
        {
            if (n == null) return Default(t);
            if (t == typeof(string)) return n is JsonValue sv && sv.TryGetValue(out string s) ? s : n.ToJsonString();
            if (t == typeof(bool)) return n.GetValue<bool>();
            if (t.IsEnum) return Enum.ToObject(t, (int)n.GetValue<double>());
            if (t.IsPrimitive) return Convert.ChangeType(n.GetValue<double>(), t, CultureInfo.InvariantCulture);
            if (typeof(Object).IsAssignableFrom(t))
                return n is JsonObject io && io.TryGetPropertyValue("instanceID", out JsonNode id) && Object.byId.TryGetValue((int)id.GetValue<double>(), out Object r) && t.IsInstanceOfType(r) ? r : null;
            if (t.IsArray)
            {
                var src = n as JsonArray ?? new JsonArray();
                Array a = Array.CreateInstance(t.GetElementType(), src.Count);
                for (int i = 0; i < src.Count; i++) a.SetValue(Read(src[i], t.GetElementType(), null), i);
                return a;
            }
            object o = current ?? Activator.CreateInstance(t);
            if (n is JsonObject jo) { if (t.IsValueType) { object boxed = o; Fill(boxed, jo); return boxed; } Fill(o, jo); }
            return o;
        }
    }
}
