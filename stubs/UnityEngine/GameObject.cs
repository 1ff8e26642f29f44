// Stand-in for UnityEngine's GameObject (no engine here): components, active state, a RectTransform for every object.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly Transform transformField;
        internal bool activeSelfField = true;
        // Set on root objects only: the scene whose root list holds this object.
        internal SceneData scene;

        public GameObject(string name) : this(name, EngineLoop.CreationScene) { }

        internal GameObject(string name, SceneData scene)
        {
            nameField = name;
            // Every object gets a RectTransform, where Unity gives a plain Transform to objects
            // not made for UI.
            transformField = new RectTransform();
            transformField.gameObjectField = this;
            components.Add(transformField);
            if (scene != null)
            {
                this.scene = scene;
                scene.roots.Add(this);
            }
        }

        public Transform transform => transformField;

        public GameObject gameObject => this;

        public bool activeSelf => activeSelfField;

        public bool activeInHierarchy
        {
            get
            {
                GameObject go = this;
                while (true)
                {
                    if (!go.activeSelfField || go.dead) return false;
                    Transform p = go.transformField.parentField;
                    if (p is null) return go.scene != null && go.scene.live;
                    go = p.gameObjectField;
                }
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            bool was = activeInHierarchy;
            activeSelfField = value;
            bool now = activeInHierarchy;
            if (was != now) Life.HierarchyChanged(this, now);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType)) return transformField;
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.gameObjectField = this;
            components.Add(c);
            SceneFill.Fill(c);
            if (c is MonoBehaviour mb && activeInHierarchy) Life.Wake(mb);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t && !c.dead) return t;
            // Unity returns null when nothing matches; here a missing engine component type is
            // added and returned.
            return AddIfEngine<T>();
        }

        public T GetComponentInChildren<T>()
        {
            // Active objects first, as Unity; then inactive ones, before a blank engine component is added.
            T found = FindInChildren<T>(this, false);
            // Unity's parameterless GetComponentInChildren returns null rather than search
            // inactive objects or add anything.
            if (found == null) found = FindInChildren<T>(this, true);
            return found != null ? found : AddIfEngine<T>();
        }

        static T FindInChildren<T>(GameObject go, bool inactive)
        {
            if (!inactive && !go.activeSelfField) return default;
            foreach (Component c in go.components)
                if (c is T t && !c.dead) return t;
            foreach (Transform child in go.transformField.children)
            {
                T found = FindInChildren<T>(child.gameObjectField, inactive);
                if (found != null) return found;
            }
            return default;
        }

        // A scene object always holds the engine components the code asks for (DESIGN.md: the scene fill).
        T AddIfEngine<T>()
        {
            Type t = typeof(T);
            if (SceneFill.IsEngineComponent(t))
                return (T)(object)AddComponent(t);
            return default;
        }
    }
}
