// Stand-in for what a Unity scene file gives a component (no engine here): its null serialized fields filled with blank engine objects and values.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

namespace UnityEngine
{
    internal static class SceneFill
    {
        const int MaxDepth = 7;
        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

        internal static bool IsStubType(Type t) => t.Assembly == typeof(Object).Assembly;

        // The engine's own types (UnityEngine, TMPro): their fields are the stand-in's, not a script's.
        internal static bool IsEngineType(Type t) =>
            IsStubType(t) && t.Namespace != null && (t.Namespace == "UnityEngine" || t.Namespace.StartsWith("UnityEngine.") || t.Namespace == "TMPro");

        // A concrete engine component a blank object can hold (not the bases Component, Behaviour, MonoBehaviour).
        internal static bool IsEngineComponent(Type t) =>
            typeof(Component).IsAssignableFrom(t) && IsStubType(t) && !t.IsAbstract
            && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour);

        // Unity's rule: public or [SerializeField], not [NonSerialized], static, readonly or const.
        internal static bool IsSerialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));

        // The serialized fields a script declares, its game base classes' included.
        internal static List<FieldInfo> SerializedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out List<FieldInfo> fields)) return fields;
            fields = new List<FieldInfo>();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(object) && !IsEngineType(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(flags))
                    if (IsSerialized(f)) fields.Add(f);
            fieldCache[type] = fields;
            return fields;
        }

        internal static void Fill(Component c)
        {
            if (IsEngineType(c.GetType())) return;
            FillFields(c, c.gameObjectField, new HashSet<Type>(), 0);
        }

        static void FillFields(object target, GameObject owner, HashSet<Type> chain, int depth)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                if (f.FieldType.IsValueType || f.GetValue(target) != null) continue;
                object value = Make(f.FieldType, f.Name, owner, chain, depth);
                if (value != null) f.SetValue(target, value);
            }
        }

        static object Make(Type t, string name, GameObject owner, HashSet<Type> chain, int depth)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return t.GetArrayRank() == 1 ? Array.CreateInstance(t.GetElementType(), 0) : null;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return null;
            if (typeof(UnityEvent).IsAssignableFrom(t)) return Activator.CreateInstance(t, true);
            if (t == typeof(GameObject)) return Child(owner, name);
            if (typeof(Transform).IsAssignableFrom(t)) return Child(owner, name).transformField;
            if (typeof(Component).IsAssignableFrom(t))
            {
                // Game scripts are the game's to create; engine components get a blank object of their own.
                if (!IsEngineComponent(t)) return null;
                // A label sits in a panel of its own under the owner, so hiding label.transform.parent hides the panel only.
                bool label = typeof(Text).IsAssignableFrom(t) || typeof(TMP_Text).IsAssignableFrom(t);
                GameObject holder = label ? Child(Child(owner, name + "Panel"), name) : Child(owner, name);
                return holder.AddComponent(t);
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                if (!IsStubType(t) || t == typeof(Object)) return null;
                var asset = (Object)Activator.CreateInstance(t, true);
                asset.name = name;
                return asset;
            }
            if (t.Assembly == typeof(object).Assembly || !t.IsDefined(typeof(SerializableAttribute), false)) return null;
            if (depth >= MaxDepth || chain.Contains(t)) return null;
            if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
            object value;
            try
            {
                value = Activator.CreateInstance(t, true);
            }
            catch (TargetInvocationException e)
            {
                EngineLoop.LogException(e.InnerException ?? e);
                return null;
            }
            chain.Add(t);
            FillFields(value, owner, chain, depth + 1);
            chain.Remove(t);
            return value;
        }

        static GameObject Child(GameObject owner, string name)
        {
            var go = new GameObject(name, null);
            go.transformField.Attach(owner.transformField, null);
            return go;
        }
    }
}
