// Stand-in for UnityEngine's Object (no engine here): names, null after Destroy, Instantiate, Destroy, DontDestroyOnLoad.
using System;

namespace UnityEngine
{
    public class Object
    {
        internal string nameField = "";
        // Set when the object is really gone (end of frame after Destroy); from then on it equals null.
        internal bool dead;

        public string name
        {
            get { return this is Component c && c.gameObjectField is not null ? c.gameObjectField.nameField : nameField; }
            set
            {
                if (this is Component c && c.gameObjectField is not null) c.gameObjectField.nameField = value;
                else nameField = value;
            }
        }

        internal Object ShallowCopy() => (Object)MemberwiseClone();

        internal static bool IsNull(Object o) => o is null || o.dead;

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// This compares references only, so a destroyed object's Equals(null) is false here.
        /// Unity's Equals compares the way its == does, so the same call gives true there.
        /// </summary>
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent);

        public static void Destroy(Object obj)
        {
            if (IsNull(obj)) return;
            EngineLoop.pendingDestroy.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObjectField;
            if (IsNull(go)) return;
            Transform root = go.transformField;
            while (root.parentField is not null) root = root.parentField;
            GameObject r = root.gameObjectField;
            if (r.scene == EngineLoop.keep) return;
            r.scene?.roots.Remove(r);
            r.scene = EngineLoop.keep;
            EngineLoop.keep.roots.Add(r);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in EngineLoop.AllLive(true))
                foreach (Component c in go.components)
                    if (c is T t && !c.dead) return t;
            return null;
        }
    }
}
