// Stand-in for the Unity engine: Instantiate. A GameObject is copied with its children and
// components; as in Unity, a component's serialized fields (public or [SerializeField]) are copied
// deeply, references to objects inside the copied hierarchy point at their copies, and the other
// fields keep the values their constructor gives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    static class Cloner
    {
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                var copy = (Object)CloneAsset(original);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CopyTree(source, map);
            clone.name = source.name + "(Clone)";
            if (parent != null) clone.transform.SetParent(parent, false);
            if (position.HasValue) clone.transform.position = position.Value;
            if (rotation.HasValue) clone.transform.rotation = rotation.Value;
            foreach (var pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map);
            PlayerLoop.Activated(clone);
            return original is GameObject ? clone : (Object)map[original];
        }

        static object CloneAsset(Object original)
        {
            var copy = (Object)Activator.CreateInstance(original.GetType(), true);
            // Every instance field is copied shallowly, serialized or not, so reference values are
            // shared with the original. Unity instead instantiates an asset through serialization,
            // copying serialized fields deeply and leaving the others at their constructor values.
            foreach (FieldInfo f in Fields(original.GetType()))
                f.SetValue(copy, f.GetValue(original));
            return copy;
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name, false);
            map[source] = go;
            go.layer = source.layer; go.tag = source.tag; go.m_ActiveSelf = source.m_ActiveSelf; go.hideFlags = source.hideFlags;
            Transform st = source.transform, t = go.transform;
            t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
            map[st] = t;
            foreach (Component c in source.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = go;
                go.m_Components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in st.m_Children)
            {
                GameObject cc = CopyTree(child.gameObject, map);
                PlayerLoop.RemoveRoot(cc);
                cc.transform.SetParentRaw(t);
            }
            return go;
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }
        static bool Serialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }
        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            if (from is Behaviour bf) ((Behaviour)to).enabled = bf.enabled;
            foreach (FieldInfo f in Fields(from.GetType()))
                if (Serialized(f)) f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            // Null stays null here; in Unity, a null field of a serializable class, array or List
            // gets a new empty value on Instantiate.
            if (value == null) return null;
            if (value is Object o)
            {
                object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || value is Delegate) return value;
            if (value is Array array)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && type.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            if (type.IsValueType && !type.IsSerializable) return value;
            // An object of a class that is not serializable is shared with the original here; in
            // Unity such a field keeps its constructor value.
            if (!type.IsSerializable) return value;
            object clone = type.IsValueType ? value : Activator.CreateInstance(type, true);
            foreach (FieldInfo f in Fields(type))
                if (Serialized(f) || type.IsValueType) f.SetValue(clone, CopyValue(f.GetValue(value), map));
            return clone;
        }
    }
}
