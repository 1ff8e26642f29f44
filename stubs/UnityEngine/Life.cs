// Stand-in for the engine's message calls (no engine here): Awake/OnEnable/OnDisable/OnDestroy found by reflection, activation and destruction.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Life
    {
        static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

        // A parameterless method of that name, private or public, on the runtime type or a game base class.
        internal static MethodInfo Find(Type type, string message)
        {
            if (cache.TryGetValue((type, message), out MethodInfo found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethod(message, flags, null, Type.EmptyTypes, null);
                if (found != null && !found.IsGenericMethodDefinition) break;
                found = null;
            }
            cache[(type, message)] = found;
            return found;
        }

        // Start, Update and LateUpdate, looked up once per behaviour for the frame loop.
        internal const int StartMessage = 0, UpdateMessage = 1, LateUpdateMessage = 2;
        static readonly string[] frameNames = { "Start", "Update", "LateUpdate" };

        internal static MethodInfo[] FrameMessages(MonoBehaviour mb)
        {
            if (mb.frameMessages != null) return mb.frameMessages;
            var methods = new MethodInfo[frameNames.Length];
            for (int i = 0; i < methods.Length; i++) methods[i] = Find(mb.GetType(), frameNames[i]);
            return mb.frameMessages = methods;
        }

        internal static void Send(MonoBehaviour mb, string message) => Call(mb, Find(mb.GetType(), message));

        internal static void Call(MonoBehaviour mb, MethodInfo m)
        {
            if (m == null) return;
            try
            {
                m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
            catch (Exception e)
            {
                EngineLoop.LogException(e);
            }
        }

        // Awake once, then OnEnable if the behaviour is enabled and its object active in hierarchy.
        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (mb.enabled && !mb.enableCalled && mb.IsActiveAndEnabled)
            {
                mb.enableCalled = true;
                Send(mb, "OnEnable");
            }
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.enabled)
            {
                if (mb.IsActiveAndEnabled) Wake(mb);
            }
            else Disable(mb);
        }

        static void Disable(MonoBehaviour mb)
        {
            if (!mb.enableCalled) return;
            mb.enableCalled = false;
            Send(mb, "OnDisable");
        }

        internal static void HierarchyChanged(GameObject go, bool active)
        {
            if (active) Activate(go);
            else Deactivate(go);
        }

        static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (c is MonoBehaviour mb && !mb.dead) Wake(mb);
            }
            foreach (Transform child in go.transformField.children.ToArray())
                if (child.gameObjectField.activeInHierarchy) Activate(child.gameObjectField);
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    Disable(mb);
                    mb.StopAllCoroutines();
                }
            }
            foreach (Transform child in go.transformField.children.ToArray())
                if (child.gameObjectField.activeSelfField) Deactivate(child.gameObjectField);
        }

        // The real removal, at the end of the frame: OnDisable and OnDestroy, then the object equals null.
        internal static void DestroyNow(Object obj)
        {
            if (obj.dead) return;
            // A Transform given here is silently left in place, whereas Unity refuses to destroy a
            // Transform component and logs an error telling you to destroy the GameObject instead.
            if (obj is GameObject go)
            {
                var all = new List<GameObject>();
                EngineLoop.AddTree(go, all, false);
                foreach (GameObject g in all)
                    foreach (Component c in g.components.ToArray())
                        if (c is MonoBehaviour mb) Disable(mb);
                foreach (GameObject g in all)
                    foreach (Component c in g.components.ToArray())
                        if (c is MonoBehaviour mb) End(mb);
                go.transformField.Detach();
                foreach (GameObject g in all) Kill(g);
            }
            else if (obj is Transform) { }
            else if (obj is Component comp)
            {
                if (comp is MonoBehaviour mb)
                {
                    Disable(mb);
                    End(mb);
                }
                comp.gameObjectField?.components.Remove(comp);
                comp.dead = true;
            }
            else obj.dead = true;
        }

        static void End(MonoBehaviour mb)
        {
            mb.StopAllCoroutines();
            if (mb.awoken && !mb.dead) Send(mb, "OnDestroy");
        }

        // Marks an object and its components gone, with no messages.
        internal static void Kill(GameObject go)
        {
            go.dead = true;
            foreach (Component c in go.components) c.dead = true;
            foreach (Transform child in go.transformField.children) Kill(child.gameObjectField);
        }
    }
}
