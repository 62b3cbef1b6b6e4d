// Stand-in for the Unity engine's Instantiate: clones a hierarchy with every component, copying the
// serialized fields (public or [SerializeField]; serializable classes, lists and arrays by value) and
// pointing references inside the cloned hierarchy at the clone's own objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static bool cloning;

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            bool was = cloning;
            cloning = true;
            GameObject copy;
            try
            {
                copy = CloneObject(source, map, true);
                foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
                    if (pair.Key is Component c && !(c is Transform))
                        CopyFields(c, pair.Value, c.GetType(), map);
                if (parent != null) copy.transform.SetParent(parent, false);
                if (position.HasValue) copy.transform.position = position.Value;
                if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            }
            finally
            {
                cloning = was;
            }
            if (!cloning && copy.activeInHierarchy) Engine.Activated(copy);
            return original is GameObject ? copy : (Object)map[original];
        }

        static GameObject CloneObject(GameObject source, Dictionary<object, object> map, bool root)
        {
            Type[] rect = source.transform is RectTransform ? new[] { typeof(RectTransform) } : null;
            GameObject copy = new GameObject(root ? source.name + "(Clone)" : source.name, rect);
            copy.tag = source.tag;
            copy.layer = source.layer;
            if (!source.activeSelf) copy.SetActive(false);
            map[source] = copy;
            map[source.transform] = copy.transform;
            CopyFields(source.transform, copy.transform, source.transform.GetType(), map);
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = copy;
                copy.components.Add(n);
                map[c] = n;
                Engine.ComponentAdded(n);
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject cc = CloneObject(child.gameObject, map, false);
                cc.transform.parentTransform = copy.transform;
                copy.transform.children.Add(cc.transform);
            }
            return copy;
        }

        /// <summary>
        /// Gives a new script the values the engine's serializer would: serializable class fields,
        /// lists and arrays are never null, and a null string is empty.
        /// </summary>
        internal static void FillDefaults(object target, int depth = 0)
        {
            if (depth > 7) return;
            for (Type t = target.GetType(); t != null && t.Assembly != typeof(Cloner).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Serialized(f) || f.GetValue(target) != null) continue;
                    Type ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(target, string.Empty);
                    else if (ft.IsArray) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(ft));
                    else if (ft.IsClass && !typeof(Object).IsAssignableFrom(ft) && ft.IsDefined(typeof(SerializableAttribute), false) && !ft.IsAbstract)
                    {
                        object value = Activator.CreateInstance(ft, true);
                        f.SetValue(target, value);
                        FillDefaults(value, depth + 1);
                    }
                }
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            if (f.DeclaringType.Assembly == typeof(Cloner).Assembly) return true;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f)) f.SetValue(to, Copy(f.GetValue(from), map));
        }

        static object Copy(object value, Dictionary<object, object> map)
        {
            if (value == null || value is Delegate) return null;
            if (value is Object o) return map.TryGetValue(o, out object m) ? m : o;
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || value is decimal) return value;
            if (map.TryGetValue(value, out object done)) return done;
            if (value is Array array)
            {
                Array a = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) a.SetValue(Copy(array.GetValue(i), map), i);
                return a;
            }
            if (value is IList list && type.IsGenericType)
            {
                IList l = (IList)Activator.CreateInstance(type);
                foreach (object item in list) l.Add(Copy(item, map));
                return l;
            }
            if (value is IDictionary dict)
            {
                IDictionary d = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry e in dict) d[e.Key] = Copy(e.Value, map);
                return d;
            }
            if (type.IsValueType && type.Assembly == typeof(Cloner).Assembly) return value;
            if (!type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(Cloner).Assembly) return null;
            object copy = Activator.CreateInstance(type, true);
            if (!type.IsValueType) map[value] = copy;
            CopyFields(value, copy, type, map);
            return copy;
        }
    }
}
