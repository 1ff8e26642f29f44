// Stand-in for UnityEngine's Component, Behaviour and MonoBehaviour (no engine here): the life cycle and coroutines.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject gameObjectField;

        public GameObject gameObject => gameObjectField;

        public Transform transform => gameObjectField?.transformField;

        public T GetComponent<T>() => gameObjectField.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        bool enabledField = true;

        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                if (this is MonoBehaviour mb) Life.EnabledChanged(mb);
            }
        }

        /// <summary>
        /// Unity exposes this check publicly as isActiveAndEnabled; in this stub it is internal.
        /// </summary>
        internal bool IsActiveAndEnabled => enabledField && !dead && gameObjectField is not null && gameObjectField.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started, enableCalled;
        [NonSerialized] internal System.Reflection.MethodInfo[] frameMessages;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObjectField.activeInHierarchy)
            {
                EngineLoop.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            EngineLoop.coroutines.Add(co);
            co.Advance();
            return co;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine co in EngineLoop.coroutines)
                if (ReferenceEquals(co.owner, this) && co.root == routine) co.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in EngineLoop.coroutines)
                if (ReferenceEquals(co.owner, this)) co.done = true;
        }
    }
}
