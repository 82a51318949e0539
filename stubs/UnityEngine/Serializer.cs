// Part of the Unity engine stand-in: what the engine's serializer does to a script's fields. A
// serialized list, array, string or [Serializable] class is never null, and Instantiate copies
// serialized values (not sharing lists or classes) and points references inside the copied
// hierarchy at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Serializer
    {
        /// <summary>
        /// Nested serializable classes stop being filled or copied at depth 7 in this stub; Unity's
        /// serializer stops at a depth of 10.
        /// </summary>
        const int MaxDepth = 7;

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] cached))
            {
                return cached;
            }
            bool engineType = type.Assembly == typeof(Serializer).Assembly;
            List<FieldInfo> fields = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
                    {
                        continue;
                    }
                    if (engineType || f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                    {
                        if (engineType || IsSerializable(f.FieldType))
                        {
                            fields.Add(f);
                        }
                    }
                }
            }
            return fieldCache[type] = fields.ToArray();
        }

        static bool IsSerializableClass(Type t)
        {
            return t.IsClass && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && !t.IsArray && !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false);
        }

        static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                // A jagged array passes here in this stub, because its element type is itself an
                // array; Unity does not serialize arrays or lists whose elements are arrays or
                // lists.
                return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            }
            if (IsList(t))
            {
                // A list of lists or of arrays passes here in this stub, unlike Unity, which does
                // not serialize such nested collections.
                return IsSerializable(t.GetGenericArguments()[0]);
            }
            // Only value types in the UnityEngine namespace pass here, so a [Serializable] struct
            // declared outside it is not serialized in this stub; Unity serializes such structs.
            return (t.IsValueType && t.Namespace == "UnityEngine") || IsSerializableClass(t);
        }

        internal static void Prepare(object target)
        {
            if (target.GetType().Assembly != typeof(Serializer).Assembly)
            {
                Copy(target, target, null, 0);
            }
        }

        static object Empty(Type t, int depth)
        {
            if (t == typeof(string))
            {
                return string.Empty;
            }
            if (t.IsArray)
            {
                return Array.CreateInstance(t.GetElementType(), 0);
            }
            if (IsList(t))
            {
                return Activator.CreateInstance(t);
            }
            if (IsSerializableClass(t) && depth < MaxDepth)
            {
                object o = Activator.CreateInstance(t, true);
                Copy(o, o, null, depth + 1);
                return o;
            }
            return null;
        }

        static void Copy(object source, object target, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in Fields(source.GetType()))
            {
                f.SetValue(target, Value(f.GetValue(source), f.FieldType, map, depth));
            }
        }

        static object Value(object value, Type type, Dictionary<Object, Object> map, int depth)
        {
            if (value == null)
            {
                return Empty(type, depth);
            }
            if (map == null)
            {
                return value;
            }
            if (value is Object obj)
            {
                return map.TryGetValue(obj, out Object copy) ? copy : value;
            }
            if (value is Array array)
            {
                Type element = type.IsArray ? type.GetElementType() : array.GetType().GetElementType();
                Array copy = Array.CreateInstance(element, array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(Value(array.GetValue(i), element, map, depth + 1), i);
                }
                return copy;
            }
            if (IsList(value.GetType()))
            {
                Type element = value.GetType().GetGenericArguments()[0];
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in (IList)value)
                {
                    copy.Add(Value(item, element, map, depth + 1));
                }
                return copy;
            }
            if (IsSerializableClass(value.GetType()) && depth < MaxDepth)
            {
                object copy = Activator.CreateInstance(value.GetType(), true);
                Copy(value, copy, map, depth + 1);
                return copy;
            }
            return value;
        }

        internal static GameObject CloneHierarchy(GameObject source, Vector3? position, Quaternion? rotation, Transform parent, bool worldSpace)
        {
            GameObject copy = null;
            Engine.Build(() =>
            {
                Dictionary<Object, Object> map = new Dictionary<Object, Object>();
                copy = CloneObject(source, map);
                copy.name = source.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    if (pair.Key is Component c && !(c is Transform))
                    {
                        Copy(c, pair.Value, map, 0);
                    }
                }
                Transform t = copy.transform;
                t.SetParent(parent, false);
                if (position.HasValue)
                {
                    t.position = position.Value;
                    t.rotation = rotation.Value;
                }
                else if (worldSpace)
                {
                    t.position = source.transform.position;
                    t.rotation = source.transform.rotation;
                }
            });
            return copy;
        }

        static GameObject CloneObject(GameObject source, Dictionary<Object, Object> map)
        {
            Type[] rect = source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes;
            GameObject copy = new GameObject(source.name, rect);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.activeSelfFlag = source.activeSelfFlag;
            copy.layer = source.layer;
            if (source.tag != "Untagged")
            {
                copy.tag = source.tag;
            }
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(cc);
                if (c is Behaviour b)
                {
                    ((Behaviour)cc).enabled = b.enabled;
                }
                map[c] = cc;
                Engine.Added(cc);
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneObject(child.gameObject, map);
                childCopy.transform.SetParent(copy.transform, false);
            }
            return copy;
        }
    }
}
