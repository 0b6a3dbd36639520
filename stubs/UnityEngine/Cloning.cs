// Stand-in of the Unity engine: the copying behind Instantiate — the hierarchy, and the fields Unity would serialize.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloning
    {
        const int maxDepth = 10;

        /// <summary>New objects and components mirroring source's hierarchy, recorded in clones; nothing woken.</summary>
        internal static GameObject CloneTree(GameObject source, Dictionary<Object, Object> clones)
        {
            GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            copy.SetActiveQuietly(source.activeSelf);
            if (source.transform is RectTransform) copy.AddComponent(typeof(RectTransform));
            copy.transform.localPos = source.transform.localPos;
            copy.transform.localRot = source.transform.localRot;
            copy.transform.localScl = source.transform.localScl;
            clones[source] = copy;
            clones[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(cc);
                clones[c] = cc;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, clones);
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        /// <summary>Copies every cloned component's fields; references into the hierarchy point to the clones.</summary>
        internal static void CopyComponents(Dictionary<Object, Object> clones)
        {
            foreach (KeyValuePair<Object, Object> pair in clones)
            {
                if (!(pair.Key is Component source) || source is Transform) continue;
                CopyFields(source, pair.Value, clones, 0);
                if (source is Behaviour b) ((Behaviour)pair.Value).enabledFlag = b.enabledFlag;
            }
        }

        static void CopyFields(object source, object target, Dictionary<Object, Object> clones, int depth)
        {
            for (Type t = source.GetType(); !IsEngineBase(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f)) f.SetValue(target, CopyValue(f.GetValue(source), clones, depth));
        }

        static bool IsEngineBase(Type t) =>
            t == null || t == typeof(object) || t == typeof(ValueType) || t == typeof(Object) || t == typeof(Component)
            || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform);

        static bool IsEngineType(Type t) => t.Assembly == typeof(Object).Assembly;

        /// <summary>The stand-in's own fields, or a script's public / [SerializeField] field of a type Unity serializes.</summary>
        static bool Serialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (IsEngineType(f.DeclaringType)) return true;
            return (f.IsPublic || f.IsDefined(typeof(SerializeField))) && SerializableType(f.FieldType);
        }

        static bool SerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.IsArray) return t.GetArrayRank() == 1 && SerializableElement(t.GetElementType());
            if (IsList(t)) return SerializableElement(t.GetGenericArguments()[0]);
            if (IsEngineType(t)) return t.IsValueType;
            return !t.IsAbstract && !t.IsGenericType && t.Assembly != typeof(object).Assembly
                && t.IsDefined(typeof(SerializableAttribute), false);
        }

        static bool SerializableElement(Type t) => !t.IsArray && !IsList(t) && SerializableType(t);

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        static object CopyValue(object value, Dictionary<Object, Object> clones, int depth)
        {
            // A null field stays null in the clone. Unity's serializer has no null for a field of
            // a [Serializable] plain class and gives the clone a new default instance instead.
            if (value == null) return null;
            if (value is Object o) return clones.TryGetValue(o, out Object clone) ? clone : o;
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string) return value;
            if (depth >= maxDepth) return null;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), clones, depth + 1), i);
                return copy;
            }
            if (IsList(t))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value) copy.Add(CopyValue(item, clones, depth + 1));
                return copy;
            }
            if (IsEngineType(t) && t.IsValueType) return value;
            object result = t.IsValueType ? RuntimeHelpers.GetObjectValue(value)
                : t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                    ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(value, result, clones, depth + 1);
            return result;
        }
    }
}
