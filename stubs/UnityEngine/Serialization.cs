// Plain stand-in for the Unity engine: the field copy that Instantiate does, serialising only what
// Unity would (public and [SerializeField] fields of serialisable types), with references into the
// copied hierarchy pointed at the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Serialization
    {
        static readonly Dictionary<Type, List<FieldInfo>> cache = new Dictionary<Type, List<FieldInfo>>();

        static List<FieldInfo> Fields(Type type)
        {
            if (cache.TryGetValue(type, out var list)) return list;
            list = new List<FieldInfo>();
            bool engineType = type.Assembly == typeof(Object).Assembly;
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour)) continue;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    bool engineField = t.Assembly == typeof(Object).Assembly;
                    if (!engineField && !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) continue;
                    if (!Serializable(f.FieldType)) continue;
                    list.Add(f);
                }
            }
            cache[type] = list;
            return list;
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (t.Assembly == typeof(Object).Assembly && t.IsValueType) return true;
            return t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && t.Namespace != "System.Collections.Generic";
        }

        public static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (var f in Fields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            switch (v)
            {
                // A null value stays null in this stub, whereas Unity's serialiser gives a null
                // field of a serialisable custom class a new default instance on the copy.
                case null: return null;
                case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
                case string _: return v;
                case Array a:
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                    return na;
                case IList l when v.GetType().IsGenericType:
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var e in l) nl.Add(CopyValue(e, map));
                    return nl;
            }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || t.Assembly == typeof(Object).Assembly) return v;
            // The copy takes the value's runtime type, whereas Unity serialises by the field's
            // declared type, so there a derived instance in a base-typed field comes back as the
            // base type.
            object copy = t.IsValueType ? v : Activator.CreateInstance(t, true);
            if (t.IsValueType) copy = RuntimeBox(v);
            CopyFields(v, copy, map);
            return copy;
        }
        static object RuntimeBox(object v) => System.Runtime.CompilerServices.RuntimeHelpers.GetObjectValue(v);
    }
}
