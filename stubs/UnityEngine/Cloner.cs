// Part of the stand-in for the engine's Object.Instantiate: clones a GameObject hierarchy and its
// components. Here: the game's own scripts get their serialized fields copied (public or [SerializeField],
// not [NonSerialized]); the engine's stand-in components get all their fields copied. Lists, arrays and
// plain serializable objects are copied deeply; references to objects or components inside the cloned
// hierarchy (and delegates bound to them) point at the clones; other references stay as they are.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly EngineAssembly = typeof(Object).Assembly;

        internal static T Instantiate<T>(T original, Transform parent, bool hasParent, bool worldSpace,
            Vector3 position, Quaternion rotation, bool placed = false) where T : Object
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (hasParent && !Object.Alive(parent)) parent = null;

            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) return (T)CloneAsset(original);

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<(Component from, Component to)> pairs = new List<(Component, Component)>();
            GameObject clone = CloneTree(source, null, map, pairs);
            clone.name = source.name + "(Clone)";

            // Fields after the whole tree exists, so that inner references find their clones.
            foreach ((Component from, Component to) in pairs)
                CopyFields(from, to, map);

            Transform t = clone.transform;
            if (placed)
            {
                if (parent != null) { Host.RemoveRoot(clone); t.AttachTo(parent); }
                t.position = position;
                t.rotation = rotation;
            }
            else if (parent != null)
            {
                Host.RemoveRoot(clone);
                t.AttachTo(parent);
                if (worldSpace)
                {
                    t.position = source.transform.position;
                    t.eulerAngles = source.transform.eulerAngles;
                }
            }
            else
            {
                t.position = source.transform.position;
                t.eulerAngles = source.transform.eulerAngles;
            }

            // Components first exist now (Awake/OnEnable at once when active, unless a builder runs).
            foreach ((Component from, Component to) in pairs)
                Host.Register(to);
            if (clone.activeInHierarchy) Host.ActivationChanged(clone);

            return (T)map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map,
            List<(Component, Component)> pairs)
        {
            GameObject go = new GameObject(src.name, src.transform is RectTransform, parent);
            go.layer = src.layer;
            go.activeSelfValue = src.activeSelfValue;
            map[src] = go;
            Transform t = go.transform;
            t.CopyFrom(src.transform);
            if (src.transform is RectTransform srt) ((RectTransform)t).sizeDelta = srt.sizeDelta;
            map[src.transform] = t;

            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = go;
                if (c is Behaviour b) ((Behaviour)copy).enabledValue = b.enabledValue;
                go.components.Add(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in src.transform.children)
                if (!child.destroyed) CloneTree(child.gameObject, t, map, pairs);
            return go;
        }

        // A ScriptableObject or other asset: a copy of its fields.
        static Object CloneAsset(Object original)
        {
            Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance) { [original] = copy };
            CopyFields(original, copy, map);
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type type = from.GetType(); type != null && !IsCoreBase(type); type = type.BaseType)
            {
                bool engine = type.Assembly == EngineAssembly;
                foreach (FieldInfo f in type.GetFields(Fields))
                {
                    if (f.IsLiteral) continue;
                    if (!engine && (f.IsInitOnly || !Serialized(f))) continue;
                    object value = f.GetValue(from);
                    if (!engine && value != null && !SerializableValue(f.FieldType)) continue;
                    f.SetValue(to, Copy(value, map));
                }
            }
        }

        // A script's saved strings are never null in the engine: an unset one loads as "".
        internal static void EmptySerializedStrings(Component script)
        {
            for (Type type = script.GetType(); type.Assembly != EngineAssembly && !IsCoreBase(type); type = type.BaseType)
                foreach (FieldInfo f in type.GetFields(Fields))
                    if (f.FieldType == typeof(string) && !f.IsInitOnly && Serialized(f) && f.GetValue(script) == null) f.SetValue(script, "");
        }

        static bool IsCoreBase(Type t) =>
            t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour);

        static bool Serialized(FieldInfo f)
        {
            if (f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (f.IsPublic) return true;
            foreach (object a in f.GetCustomAttributes(false))
                if (a.GetType().Name == "SerializeField") return true;
            return false;
        }

        // What the engine would save for a script: plain values, strings, objects, lists/arrays of those,
        // and [Serializable] classes.
        static bool SerializableValue(Type t)
        {
            // Any struct passes here; Unity saves a custom struct only when it is marked
            // [Serializable].
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            // Arrays and lists of arrays or lists pass this check too; Unity does not serialize
            // nested arrays or lists.
            if (t.IsArray) return SerializableValue(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableValue(t.GetGenericArguments()[0]);
            if (t.Assembly == typeof(object).Assembly || typeof(Delegate).IsAssignableFrom(t)) return false;
            return t.IsSerializable;
        }

        static object Copy(object value, Dictionary<object, object> map)
        {
            // A null [Serializable] class field stays null in the clone; Unity's serializer does
            // not keep null for such fields and gives them a new instance.
            if (value == null) return null;
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || t.IsValueType) return value;
            if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            // A plain object reached through two fields stays shared in the copy; Unity's
            // serializer, without SerializeReference, gives each field its own copy.
            if (map.TryGetValue(value, out object done)) return done;
            // Listeners added at run time to a cloned UnityEvent are copied and rebound here;
            // Unity copies only the persistent listeners set in the editor.
            if (value is Delegate d) return Rebind(d, map);
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                map[value] = copy;
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Copy(array.GetValue(i), map), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                map[value] = list;
                foreach (object item in (IList)value) list.Add(Copy(item, map));
                return list;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                IDictionary dict = (IDictionary)Activator.CreateInstance(t);
                map[value] = dict;
                foreach (DictionaryEntry e in (IDictionary)value) dict[Copy(e.Key, map)] = Copy(e.Value, map);
                return dict;
            }
            if (t.Assembly == typeof(object).Assembly) return value;
            if (t.IsSerializable || t.Assembly == EngineAssembly)
            {
                object copy = RuntimeHelpers.GetUninitializedObject(t);
                map[value] = copy;
                for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                    foreach (FieldInfo f in bt.GetFields(Fields))
                        f.SetValue(copy, Copy(f.GetValue(value), map));
                return copy;
            }
            return value;
        }

        // A delegate bound to a component of the cloned hierarchy is bound to its clone.
        static Delegate Rebind(Delegate d, Dictionary<object, object> map)
        {
            Delegate result = null;
            foreach (Delegate single in d.GetInvocationList())
            {
                Delegate one = single;
                if (single.Target is Object target && map.TryGetValue(target, out object clone))
                    one = Delegate.CreateDelegate(single.GetType(), clone, single.Method);
                result = Delegate.Combine(result, one);
            }
            return result;
        }
    }
}
