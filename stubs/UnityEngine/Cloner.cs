// Stand-in for Unity's Instantiate (no engine here): clones an object's hierarchy, new components with their serialized fields copied.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Cloner
    {
        const int MaxDepth = 10;

        internal static Object Clone(Object original, Transform parent)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObjectField;
            if (source is null) return original.ShallowCopy();

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = Tree(source, map);
            root.nameField = source.nameField + "(Clone)";
            var pairs = map.Where(kv => kv.Key is Component).ToList();
            foreach (var kv in pairs) CopyFields(kv.Key, kv.Value, map);
            foreach (var kv in pairs) SceneFill.Fill((Component)kv.Value);

            // Into the scene: under the parent, or a root of the current scene; then Awake/OnEnable if active.
            root.transformField.Attach(parent, parent is null ? EngineLoop.current : null);
            if (root.activeInHierarchy) Life.HierarchyChanged(root, true);
            return (Object)map[original];
        }

        static GameObject Tree(GameObject source, Dictionary<object, object> map)
        {
            var go = new GameObject(source.nameField, null) { activeSelfField = source.activeSelfField };
            map[source] = go;
            map[source.transformField] = go.transformField;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.dead) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObjectField = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transformField.children)
                if (!child.dead) Tree(child.gameObjectField, map).transformField.Attach(go.transformField, null);
            return go;
        }

        // Scripts: their serialized fields. Engine components: all their own fields but [NonSerialized] ones.
        static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in SceneFill.SerializedFields(source.GetType()))
                if (!typeof(Delegate).IsAssignableFrom(f.FieldType))
                    f.SetValue(target, CopyValue(f.GetValue(source), map, 0));
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = source.GetType(); t != typeof(Component); t = t.BaseType)
            {
                if (SceneFill.IsEngineType(t))
                {
                    foreach (FieldInfo f in t.GetFields(flags))
                        if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)) f.SetValue(target, CopyValue(f.GetValue(source), map, 0));
                }
            }
        }

        static object CopyValue(object value, Dictionary<object, object> map, int depth)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            Type t = value.GetType();
            // Structs are returned whole, so an Object inside a serialized struct still points at
            // the original rather than its clone, unlike Unity, which remaps those references too.
            if (t.IsValueType || value is string || value is Delegate) return value;
            // Listeners added at run time are not part of the copy.
            if (value is UnityEvent) return Activator.CreateInstance(t, true);
            if (value is Array array && t.GetArrayRank() == 1)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value) copy.Add(CopyValue(item, map, depth + 1));
                return copy;
            }
            if (depth < MaxDepth && t.Assembly != typeof(object).Assembly && t.IsDefined(typeof(SerializableAttribute), false))
            {
                object copy;
                try
                {
                    copy = Activator.CreateInstance(t, true);
                }
                catch (Exception)
                {
                    copy = RuntimeHelpers.GetUninitializedObject(t);
                }
                foreach (FieldInfo f in SceneFill.SerializedFields(t))
                    if (!typeof(Delegate).IsAssignableFrom(f.FieldType))
                        f.SetValue(copy, CopyValue(f.GetValue(value), map, depth + 1));
                return copy;
            }
            return value;
        }
    }
}
