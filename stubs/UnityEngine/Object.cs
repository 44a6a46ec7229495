// Stand-in for UnityEngine.Object: Unity's null rule (a destroyed object equals null and is false),
// Instantiate as a deep copy of an object tree, Destroy at the end of the frame, DontDestroyOnLoad
// and FindObjectOfType(s).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId = 1;
        string objectName;
        internal bool destroyed;
        internal readonly int instanceId = nextId++;

        public string name
        {
            get { return this is Component c && (object)c.gameObject != null ? c.gameObject.name : objectName; }
            set { if (this is Component c && (object)c.gameObject != null) c.gameObject.name = value; else objectName = value; }
        }

        static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return o is Object other ? this == other : (o == null && IsNull(this)); }
        public override int GetHashCode() { return instanceId; }
        /// <summary>
        /// The short type name is used, so a GameObject called Cube prints as "Cube (GameObject)".
        /// Unity prints the namespace too, as in "Cube (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() { return (IsNull(this) ? "null" : objectName ?? name) + " (" + GetType().Name + ")"; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            Engine.ScheduleDestroy(obj, t);
        }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Engine.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (IsNull(go)) return;
            // A child object, or a component on a child, moves its whole root hierarchy into the
            // persistent scene here. Unity keeps only root objects, or components on root objects,
            // across loads; for a child it logs a warning and does nothing.
            go.transform.root.gameObject.scene = Scene.DontDestroy;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type) { return Engine.FindObjects(type).FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return Engine.FindObjects(typeof(T)).Cast<T>().ToArray(); }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Instantiate(original, null, false, default(Vector3), default(Quaternion));
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Instantiate(original, null, true, position, rotation);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return Instantiate(original, parent, true, position, rotation);
        }

        static T Instantiate<T>(T original, Transform parent, bool placed, Vector3 position, Quaternion rotation) where T : Object
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if ((object)source == null)
            {
                // an asset: a shallow copy is enough
                Object copy = (Object)Activator.CreateInstance(original.GetType());
                CopyFields(original, copy, new Dictionary<Object, Object>());
                copy.name = original.name + "(Clone)";
                return (T)copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(source, map);
            clone.name = source.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component)
                    CopyFields(pair.Key, pair.Value, map);
            Transform t = clone.transform;
            t.SetParent(parent, false);
            if (placed) { t.position = position; t.rotation = rotation; }
            Engine.Activate(clone);
            if (original is GameObject) return (T)(Object)clone;
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name);
            if (source.transform is RectTransform) go.UseRectTransform();
            go.activeSelfField = source.activeSelf;
            go.tag = source.tag;
            go.layer = source.layer;
            map[source] = go;
            foreach (Component c in source.components)
            {
                Component copy = c is Transform ? go.transform : go.AddComponentInternal(c.GetType(), false);
                map[c] = copy;
            }
            Transform st = source.transform, ct = go.transform;
            ct.localPosition = st.localPosition;
            ct.localRotation = st.localRotation;
            ct.localScale = st.localScale;
            if (st is RectTransform sr && ct is RectTransform cr) cr.sizeDelta = sr.sizeDelta;
            foreach (Transform child in st.children)
                CloneTree(child.gameObject, map).transform.SetParent(ct, false);
            return go;
        }

        /// <summary>Copies the serialized state of one component onto its clone; references into the copied
        /// tree point at the copies, others stay as they are.</summary>
        internal static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized) continue;
                    if (t.Assembly != typeof(Object).Assembly && !SceneData.IsSerialized(f)) continue;
                    if (f.FieldType.IsSubclassOf(typeof(Delegate)) || typeof(IEnumerator).IsAssignableFrom(f.FieldType)) continue;
                    f.SetValue(to, MapValue(f.GetValue(from), map));
                }
            }
        }

        static object MapValue(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return (object)o != null && map.TryGetValue(o, out Object m) ? m : v;
            if (v is Array a && !a.GetType().GetElementType().IsValueType)
            {
                Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(MapValue(a.GetValue(i), map), i);
                return copy;
            }
            if (v is Array va) return va.Clone();
            if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in list) copy.Add(MapValue(e, map));
                return copy;
            }
            // Any other value is returned as it is, including an instance of a plain serializable
            // class, so the original and the clone share that one instance. Unity's serializer
            // gives the clone its own copy of such an instance.
            return v;
        }
    }

    public class ScriptableObject : Object { }

    /// <summary>Text loaded with Resources.Load.</summary>
    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; }
    }

    public sealed class SerializeField : Attribute { }
    public sealed class HideInInspector : Attribute { }
    public class PropertyAttribute : Attribute { }
    public class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    public class SpaceAttribute : PropertyAttribute { public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
