// Stand-in for UnityEngine.SceneManagement and for the scene data that Unity deserializes: a scene
// is built from the host's scene table; each serialized reference field that the scene leaves
// null gets a blank object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.SceneManagement
{
    public sealed class Scene
    {
        internal static readonly Scene DontDestroy = new Scene("DontDestroyOnLoad");
        internal static readonly Scene Prefab = new Scene("(prefab)");
        public string name { get; private set; }
        internal Scene(string name) { this.name = name; }
        public override string ToString() { return name; }
    }

    public static class SceneManager
    {
        /// <summary>The host's scene table: a scene's name and the builder that creates its objects.</summary>
        public static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>();
        static Scene active = new Scene("(empty)");
        static readonly List<AsyncOperation> pending = new List<AsyncOperation>();

        public static Scene GetActiveScene() { return active; }
        internal static void ResetScenes() { active = new Scene("(empty)"); pending.Clear(); }

        public static void LoadScene(string sceneName)
        {
            pending.Add(new AsyncOperation(sceneName) { allowSceneActivation = true });
        }
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation(sceneName);
            pending.Add(op);
            return op;
        }

        internal static void RunPendingLoads()
        {
            foreach (AsyncOperation op in pending.ToList())
            {
                if (!op.allowSceneActivation) continue;
                pending.Remove(op);
                Load(op.sceneName);
                op.isDone = true;
            }
        }

        /// <summary>Leaves the active scene and builds the named one from the scene table.</summary>
        public static void Load(string sceneName)
        {
            if (!Builders.TryGetValue(sceneName, out Action build))
                throw new ArgumentException("Scene '" + sceneName + "' couldn't be loaded because it is not in the scene table");
            Engine.UnloadScene(active);
            active = new Scene(sceneName);
            Debug.Log("Scene " + sceneName);
            SceneData.Build(active, build);
        }
    }
}

namespace UnityEngine
{
    using UnityEngine.SceneManagement;

    public class AsyncOperation : YieldInstruction
    {
        internal readonly string sceneName;
        internal AsyncOperation(string sceneName) { this.sceneName = sceneName; }
        public bool allowSceneActivation { get; set; }
        public bool isDone { get; internal set; }
        /// <summary>As in Unity, a load held back from activation stops at 0.9.</summary>
        public float progress { get { return isDone ? 1f : 0.9f; } }
    }

    /// <summary>Fills a built scene or prefab as the scene file would: the host's table sets what must not be
    /// blank (Setups per component type, ArraySizes per field), and each serialized reference field still null
    /// gets a blank child, component or asset named after the field.</summary>
    public static class SceneData
    {
        public static readonly Dictionary<Type, Action<Component>> Setups = new Dictionary<Type, Action<Component>>();
        public static readonly Dictionary<string, int> ArraySizes = new Dictionary<string, int>();
        static readonly Assembly engine = typeof(Object).Assembly;

        public static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        /// <summary>Creates the objects of a scene (builder), fills their fields, then wakes them.</summary>
        internal static void Build(Scene scene, Action build)
        {
            Scene before = Engine.SceneForNewObjects;
            Engine.SceneForNewObjects = scene;
            bool wasLoading = Engine.Loading;   // a prefab loaded while a scene is being built leaves the scene loading
            Engine.Loading = true;
            List<GameObject> roots;
            try
            {
                build();
                roots = Engine.LiveObjects().Where(g => g.scene == scene && g.transform.parent == null).ToList();
                foreach (GameObject root in roots) Fill(root, scene);
            }
            finally { Engine.Loading = wasLoading; }
            if (scene != Scene.Prefab) Engine.SceneForNewObjects = scene; else Engine.SceneForNewObjects = before;
            foreach (GameObject root in roots) Engine.Activate(root);
        }

        /// <summary>Builds a prefab: an object tree kept outside every scene, filled like a scene object.</summary>
        public static GameObject Prefab(Func<GameObject> build)
        {
            GameObject go = null;
            Build(Scene.Prefab, () => go = build());
            return go;
        }

        static void Fill(GameObject root, Scene scene)
        {
            var queue = new Queue<(Component, int)>();
            foreach (GameObject go in root.transform.SelfAndDescendants())
                foreach (Component c in go.components) queue.Enqueue((c, 0));
            var done = new HashSet<Component>();
            while (queue.Count > 0)
            {
                var (c, depth) = queue.Dequeue();
                if (!done.Add(c)) continue;
                FillComponent(c, depth, scene, queue);
                if (Setups.TryGetValue(c.GetType(), out Action<Component> setup)) setup(c);
            }
        }

        static void FillComponent(Component c, int depth, Scene scene, Queue<(Component, int)> queue)
        {
            if (c.GetType().Assembly == engine) return;
            for (Type t = c.GetType(); t != null && t.Assembly != engine; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(f) || f.IsDefined(typeof(HideInInspector), true)) continue;
                    Type ft = f.FieldType;
                    object v = f.GetValue(c);
                    if (ft == typeof(string)) { if (v == null) f.SetValue(c, ""); continue; }
                    if (ft.IsArray && Fillable(ft.GetElementType()))
                    {
                        // an array sized by the code keeps its size; the table sizes the others
                        Array a = v != null && ((Array)v).Length > 0 ? (Array)v : Array.CreateInstance(ft.GetElementType(), ArraySize(t, f.Name));
                        for (int i = 0; i < a.Length; i++)
                            if (a.GetValue(i) as Object == null) a.SetValue(Blank(ft.GetElementType(), c.gameObject, f.Name + i, scene, depth, queue, false), i);
                        f.SetValue(c, a);
                        continue;
                    }
                    if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        if (v != null && ((IList)v).Count > 0) continue;
                        var list = (IList)(v ?? Activator.CreateInstance(ft));
                        Type et = ft.GetGenericArguments()[0];
                        if (Fillable(et))
                            for (int i = 0, n = ArraySize(t, f.Name); i < n; i++)
                                list.Add(Blank(et, c.gameObject, f.Name + i, scene, depth, queue, false));
                        f.SetValue(c, list);
                        continue;
                    }
                    if (!Fillable(ft) || (v is Object o ? (object)o != null : v != null)) continue;
                    f.SetValue(c, Blank(ft, c.gameObject, f.Name, scene, depth, queue, true));
                }
            }
        }

        static int ArraySize(Type t, string field)
        {
            return ArraySizes.TryGetValue(t.Name + "." + field, out int n) ? n : 0;
        }

        static bool Fillable(Type t) { return typeof(Object).IsAssignableFrom(t) && t != typeof(Object) && t != typeof(Component) && !t.IsAbstract; }

        static Object Blank(Type t, GameObject owner, string name, Scene scene, int depth, Queue<(Component, int)> queue, bool reuse)
        {
            if (depth > 3) return null;
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            {
                if (reuse && typeof(Component).IsAssignableFrom(t) && t.Assembly != engine)
                {
                    Object existing = Engine.LiveObjects().Where(g => g.transform.root.gameObject.scene == scene)
                        .SelectMany(g => g.components).FirstOrDefault(x => t.IsInstanceOfType(x) && !x.destroyed);
                    if (existing != null) return existing;
                }
                var child = new GameObject(name);
                child.transform.SetParent(owner.transform, false);
                if (typeof(RectTransform).IsAssignableFrom(t) || owner.transform is RectTransform) child.UseRectTransform();
                if (t == typeof(GameObject)) return child;
                Component comp = t == typeof(Transform) || t == typeof(RectTransform) ? child.transform : child.AddComponent(t);
                foreach (Component x in child.components) queue.Enqueue((x, depth + 1));
                return comp;
            }
            return BlankAsset(t, name);
        }

        /// <summary>A blank asset (Sprite, AudioClip, skeleton data …) named by its path or field.</summary>
        public static Object BlankAsset(Type t, string name)
        {
            if (t.IsAbstract || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
            var o = (Object)Activator.CreateInstance(t, true);
            o.name = name;
            return o;
        }
    }
}
