// Stand-in for UnityEngine's Transform and RectTransform (no engine here): parent and children, plain stored values.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        [NonSerialized] internal Transform parentField;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();

        // Plain values: no matrices, position is not derived from the parents.
        public Vector3 position { get; set; }
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 localEulerAngles { get; set; }

        public Transform parent => parentField;

        public void SetParent(Transform parent)
        {
            if (ReferenceEquals(parent, parentField)) return;
            GameObject go = gameObjectField;
            bool was = go.activeInHierarchy;
            SceneData scene = EngineLoop.SceneOf(go);
            Detach();
            if (parent is null) Attach(null, scene ?? EngineLoop.CreationScene);
            else Attach(parent, null);
            bool now = go.activeInHierarchy;
            if (was != now) Life.HierarchyChanged(go, now);
        }

        internal void Detach()
        {
            GameObject go = gameObjectField;
            if (parentField is not null) parentField.children.Remove(this);
            else go.scene?.roots.Remove(go);
            parentField = null;
            go.scene = null;
        }

        internal void Attach(Transform parent, SceneData scene)
        {
            GameObject go = gameObjectField;
            if (parent is not null)
            {
                parentField = parent;
                parent.children.Add(this);
            }
            else if (scene != null)
            {
                go.scene = scene;
                scene.roots.Add(go);
            }
        }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.children.Find(c => !c.dead && c.gameObjectField.nameField == part);
                if (t is null) return null;
            }
            return t;
        }

        List<GameObject> SiblingRoots => parentField is null ? gameObjectField.scene?.roots : null;

        public void SetAsFirstSibling()
        {
            if (parentField is not null) { parentField.children.Remove(this); parentField.children.Insert(0, this); }
            else if (SiblingRoots is List<GameObject> roots) { roots.Remove(gameObjectField); roots.Insert(0, gameObjectField); }
        }

        public void SetAsLastSibling()
        {
            if (parentField is not null) { parentField.children.Remove(this); parentField.children.Add(this); }
            else if (SiblingRoots is List<GameObject> roots) { roots.Remove(gameObjectField); roots.Add(gameObjectField); }
        }

        public int GetSiblingIndex()
        {
            if (parentField is not null) return parentField.children.IndexOf(this);
            return SiblingRoots?.IndexOf(gameObjectField) ?? 0;
        }

        public void Rotate(Vector3 axis, float angle)
        {
            // Adds axis times angle to the stored Euler angles, so 90 about Vector3.up adds 90 to
            // y; Unity's Rotate turns the rotation about the axis as a quaternion.
            localEulerAngles += axis * angle;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        /// <summary>
        /// offsetMin and offsetMax are plain stored values with no link to sizeDelta or the
        /// anchors, unlike Unity, where setting them moves and resizes the rect.
        /// </summary>
        public Vector2 offsetMin { get; set; }
        public Vector2 offsetMax { get; set; }
    }
}
