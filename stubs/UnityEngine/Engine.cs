// Stand-in for the Unity player's frame loop. The host and tests drive it: Step() runs one frame
// as the player does (Start, physics, Update, coroutines, invokes, tweens and animations,
// end of frame, destroys, scene loads). Messages are found by name through reflection, private
// ones included, most-derived first.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static Scene SceneForNewObjects;
        internal static bool Loading;
        internal static bool InEndOfFrame;

        /// <summary>Run by the stand-ins of the plug-ins each frame: physics before Update, tweens and animations after.</summary>
        internal static event Action BeforeUpdate, AfterUpdate, OnReset;

        class Invocation
        {
            public MonoBehaviour owner; public string method; public float at, repeat;
        }

        /// <summary>Clears every object, scene, coroutine and timer, as a fresh start of the player.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
            objects.Clear(); coroutines.Clear(); destroys.Clear(); invokes.Clear();
            SceneManager.ResetScenes();
            SceneForNewObjects = SceneManager.GetActiveScene();
            Loading = false;
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reload();
            OnReset?.Invoke();
        }

        internal static void Register(GameObject go) { objects.Add(go); }
        internal static IEnumerable<GameObject> LiveObjects() { return objects.Where(g => !g.destroyed).ToList(); }

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            foreach (GameObject go in LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.components.ToArray())
                    if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        // ---- messages ----

        internal static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .Where(x => x.Name == name && !x.IsGenericMethodDefinition).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            methods[(type, name)] = m;
            return m;
        }

        /// <summary>Calls a message by name with an optional argument; false when the component has none.</summary>
        internal static bool Message(Component c, string name, object arg)
        {
            MethodInfo m = Find(c.GetType(), name);
            if (m == null) return false;
            Call(c, m, arg);
            return true;
        }

        internal static object Call(Component c, string name, object arg, bool required)
        {
            MethodInfo m = Find(c.GetType(), name);
            if (m == null)
            {
                if (required) Debug.LogError("Method " + name + " not found on " + c.GetType().Name);
                return null;
            }
            return Call(c, m, arg);
        }

        static object Call(Component c, MethodInfo m, object arg)
        {
            object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
            try { return m.Invoke(c, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return null;
        }

        // ---- lifecycle ----

        internal static void Wake(Component c)
        {
            if (!Loading && c.gameObject.activeInHierarchy && c is Behaviour b) WakeOne(b);
        }

        static void WakeOne(Behaviour b)
        {
            if (b.destroyed) return;
            if (!b.awoken) { b.awoken = true; Message(b, "Awake", null); }
            if (b.enabledField && !b.enabledSent && !b.destroyed && b.gameObject.activeInHierarchy) SendEnable(b);
        }

        internal static void SendEnable(Behaviour b) { b.enabledSent = true; Message(b, "OnEnable", null); }
        internal static void SendDisable(Behaviour b) { b.enabledSent = false; Message(b, "OnDisable", null); }

        /// <summary>Awake and OnEnable for every component that the object tree's activation wakes.</summary>
        internal static void Activate(GameObject root)
        {
            if (Loading) return;
            foreach (GameObject go in root.transform.SelfAndDescendants().ToList())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                    if (c is Behaviour b && !b.destroyed && go.activeInHierarchy) WakeOne(b);
            }
        }

        internal static void OnDeactivated(GameObject root)
        {
            foreach (GameObject go in root.transform.SelfAndDescendants().ToList())
                foreach (Component c in go.components.ToArray())
                    if (c is Behaviour b && b.enabledSent && !go.activeInHierarchy)
                    {
                        if (b is MonoBehaviour mb) StopCoroutines(mb);
                        SendDisable(b);
                    }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            destroys.Add((obj, delay <= 0 ? float.NegativeInfinity : Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (GameObject g in go.transform.SelfAndDescendants().ToList().AsEnumerable().Reverse())
                    foreach (Component c in g.components.ToArray()) DestroyComponent(c, false);
                foreach (GameObject g in go.transform.SelfAndDescendants().ToList()) g.destroyed = true;
                Transform p = go.transform.parent;
                if (p != null) p.children.Remove(go.transform);
            }
            else if (obj is Component c)
            {
                // Destroying a Transform here destroys its whole GameObject; Unity refuses to
                // destroy a Transform component, logs an error and leaves the object in place.
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                DestroyComponent(c, true);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c, bool detach)
        {
            if (c.destroyed) return;
            if (c is Behaviour b)
            {
                if (b.enabledSent) SendDisable(b);
                if (b is MonoBehaviour mb) { StopCoroutines(mb); CancelInvoke(mb, null); }
                if (b.awoken) Message(b, "OnDestroy", null);
            }
            c.destroyed = true;
            if (detach) c.gameObject.components.Remove(c);
        }

        /// <summary>Destroys every object of the scene that is being left.</summary>
        internal static void UnloadScene(Scene scene)
        {
            foreach (GameObject go in objects.ToList())
                if (!go.destroyed && go.transform.parent == null && go.scene == scene) DestroyNow(go);
            objects.RemoveAll(g => g.destroyed);
        }

        // ---- coroutines and invokes ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner, routine);
            coroutines.Add(co);
            Resume(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines) if (c.owner == (object)owner) c.done = true;
        }

        static void Resume(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { co.done = true; Debug.LogException(e); return; }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { co.stack.Push(nested); continue; }
                co.wait = y;
                co.waitFrame = Time.frameCount + (InEndOfFrame ? 1 : 0);
                if (y is WaitForSeconds w) co.waitUntil = Time.time + w.seconds;
                return;
            }
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            object w = co.wait;
            if (w is WaitForEndOfFrame) return endOfFrame && Time.frameCount >= co.waitFrame;
            if (endOfFrame) return false;
            if (w is WaitForSeconds) return Time.time >= co.waitUntil;
            if (w is Coroutine other) return other.done;
            if (w is CustomYieldInstruction cy) return !cy.keepWaiting;
            if (w is AsyncOperation op) return op.isDone;
            return Time.frameCount > co.waitFrame;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                if (Ready(co, endOfFrame)) Resume(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            invokes.Add(new Invocation { owner = owner, method = method, at = Time.time + Math.Max(0, time), repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
        }

        static void RunInvokes()
        {
            foreach (Invocation inv in invokes.ToList())
            {
                if (!invokes.Contains(inv)) continue;
                if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
                if (Time.time < inv.at) continue;
                if (inv.repeat > 0) inv.at += inv.repeat; else invokes.Remove(inv);
                Call(inv.owner, inv.method, null, true);
            }
        }

        // ---- the frame ----

        static List<Behaviour> Behaviours()
        {
            var list = new List<Behaviour>();
            foreach (GameObject go in objects.ToList())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                    if (c is Behaviour b && b.enabledField && b.awoken && !b.destroyed) list.Add(b);
            }
            return list;
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                var pending = Behaviours().Where(b => !b.started).ToList();
                if (pending.Count == 0) break;
                foreach (Behaviour b in pending)
                {
                    if (b.started || b.destroyed || !b.isActiveAndEnabled) continue;
                    b.started = true;
                    object r = Call(b, "Start", null, false);
                    if (r is IEnumerator e && b is MonoBehaviour mb) mb.StartCoroutine(e);
                }
            }
        }

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            Time.Advance();
            RunStarts();
            BeforeUpdate?.Invoke();
            foreach (Behaviour b in Behaviours())
                if (b.started && b.isActiveAndEnabled && !b.destroyed) Message(b, "Update", null);
            // as the player's delayed startup: what Update created starts in the same frame
            RunStarts();
            RunCoroutines(false);
            RunInvokes();
            AfterUpdate?.Invoke();
            RunStarts();
            foreach (Behaviour b in Behaviours())
                if (b.started && b.isActiveAndEnabled && !b.destroyed) Message(b, "LateUpdate", null);
            InEndOfFrame = true;
            RunCoroutines(true);
            InEndOfFrame = false;
            foreach (var d in destroys.ToList())
                if (d.at <= Time.time) { destroys.Remove(d); DestroyNow(d.obj); }
            objects.RemoveAll(g => g.destroyed);
            SceneManager.RunPendingLoads();
            Input.EndFrame();
        }

        /// <summary>Runs frames for that much game time (unscaled frames are counted while time is paused).</summary>
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / Time.frameStep));
            for (int i = 0; i < frames; i++) Step();
        }
    }
}
