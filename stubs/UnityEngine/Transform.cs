// Stand-in for UnityEngine.Transform and RectTransform: parent and children, local and world
// position, rotation and scale, TransformPoint, Find, GetChild and enumeration of the children.
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPositionField;
        Quaternion localRotationField = Quaternion.identity;
        Vector3 localScaleField = Vector3.one;

        internal void MoveTo(Transform other)
        {
            other.parentField = parentField;
            if (parentField != null) parentField.children[parentField.children.IndexOf(this)] = other;
            other.children.AddRange(children);
            foreach (Transform c in children) c.parentField = other;
            other.localPositionField = localPositionField;
            other.localRotationField = localRotationField;
            other.localScaleField = localScaleField;
        }

        public Transform parent
        {
            get { return parentField; }
            set { SetParent(value, true); }
        }
        public Transform root { get { Transform t = this; while (t.parentField != null) t = t.parentField; return t; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public void SetSiblingIndex(int index)
        {
            if (parentField == null) return;
            List<Transform> list = parentField.children;
            list.Remove(this);
            list.Insert(System.Math.Max(0, System.Math.Min(index, list.Count)), this);
        }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == this) return;
            bool wasActive = gameObjectField.activeInHierarchy;
            Scene oldScene = root.gameObjectField.scene;
            Vector3 pos = position; Quaternion rot = rotation; Vector3 scale = lossyScale;
            if (parentField != null) parentField.children.Remove(this);
            parentField = p;
            if (p != null) p.children.Add(this);
            gameObjectField.scene = oldScene;
            if (worldPositionStays)
            {
                position = pos; rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScaleField = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            bool isActive = gameObjectField.activeInHierarchy;
            if (wasActive && !isActive) Engine.OnDeactivated(gameObjectField);
            else if (!wasActive && isActive) Engine.Activate(gameObjectField);
        }
        static float Div(float a, float b) { return b == 0 ? a : a / b; }

        public Vector3 localPosition { get { return localPositionField; } set { localPositionField = value; } }
        public Quaternion localRotation { get { return localRotationField; } set { localRotationField = value; } }
        public Vector3 localScale { get { return localScaleField; } set { localScaleField = value; } }
        public Vector3 localEulerAngles
        {
            get { return localRotationField.eulerAngles; }
            set { localRotationField = Quaternion.Euler(value); }
        }
        public Quaternion rotation
        {
            get { return parentField == null ? localRotationField : parentField.rotation * localRotationField; }
            set { localRotationField = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value; }
        }
        public Vector3 lossyScale
        {
            get { return parentField == null ? localScaleField : Vector3.Scale(parentField.lossyScale, localScaleField); }
        }
        public Vector3 position
        {
            get { return parentField == null ? localPositionField : parentField.TransformPoint(localPositionField); }
            set { localPositionField = parentField == null ? value : parentField.InverseTransformPoint(value); }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            return position + rotation * Vector3.Scale(lossyScale, p);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale;
            Vector3 v = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
        }
        /// <summary>
        /// This stub adds the translation to the world position. Unity's Translate(Vector3) moves
        /// along the object's own axes (Space.Self), so with a rotated or scaled transform the two
        /// give different positions.
        /// </summary>
        public void Translate(Vector3 translation) { position += translation; }

        /// <summary>Finds a child by name, or by a path of names separated by '/'.</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform found = null;
                foreach (Transform c in t.children) if (c.name == part) { found = c; break; }
                if (found == null) return null;
                t = found;
            }
            return t;
        }

        public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

        internal IEnumerable<GameObject> SelfAndDescendants()
        {
            yield return gameObjectField;
            foreach (Transform c in children.ToArray())
                foreach (GameObject g in c.SelfAndDescendants()) yield return g;
        }
    }

    /// <summary>A UI transform: the anchored position is the local position on the plane.</summary>
    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        /// <summary>
        /// This stub always gives the local x and y, ignoring anchors and pivot. Unity measures
        /// anchoredPosition from the anchor reference point, so the two agree only for the centred
        /// default anchors and pivot.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}
