using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Host
{
    /// <summary>Starts the game as the Unity player does: a fresh engine, the scene and asset tables, the first scene.</summary>
    public static class Game
    {
        public const string FirstScene = "0.Start";

        public static void Start()
        {
            Engine.Reset();
            SceneTable.Install();
            AssetTable.Install();
            SceneManager.Load(FirstScene);
            Engine.Step();
        }
    }

    /// <summary>Helpers that build a scene's objects with their real components.</summary>
    public static class Build
    {
        public static GameObject Root(string name, params Type[] components)
        {
            return new GameObject(name, components);
        }

        public static GameObject Child(GameObject parent, string name, params Type[] components)
        {
            var go = new GameObject(name, components);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        /// <summary>A button whose click the editor wired to a call.</summary>
        public static GameObject Btn(GameObject parent, string name, Action click)
        {
            GameObject go = Child(parent, name, typeof(RectTransform), typeof(Image), typeof(Button));
            go.GetComponent<Button>().onClick.AddListener(() => click());
            return go;
        }

        static readonly Assembly engine = typeof(GameObject).Assembly;

        /// <summary>Makes the named fields of a component blank objects under parent (the component's own
        /// object when null), named after the field; an array field gets one per element.</summary>
        public static T Put<T>(T c, GameObject parent, params string[] fields) where T : Component
        {
            parent = parent ?? c.gameObject;
            foreach (string name in fields)
            {
                FieldInfo f = c.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (f.FieldType.IsArray)
                {
                    var a = (Array)f.GetValue(c);
                    for (int i = 0; i < a.Length; i++)
                        if (a.GetValue(i) as UnityEngine.Object == null) a.SetValue(Blank(f.FieldType.GetElementType(), parent, name + i), i);
                }
                else f.SetValue(c, Blank(f.FieldType, parent, name));
            }
            return c;
        }

        /// <summary>Puts every engine-typed serialized field still empty under parent (game classes are
        /// left to the scene's own component of that type; assets and unsized arrays to the scene data).</summary>
        public static T Rest<T>(T c, GameObject parent) where T : Component
        {
            for (Type t = c.GetType(); t != null && t.Assembly != engine; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!SceneData.IsSerialized(f) || f.IsDefined(typeof(HideInInspector), true)) continue;
                    Type ft = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
                    if (ft.Assembly != engine || !(ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))) continue;
                    object v = f.GetValue(c);
                    if (f.FieldType.IsArray ? v != null && ((Array)v).Cast<object>().Any(x => x as UnityEngine.Object == null)
                                            : v as UnityEngine.Object == null)
                        Put(c, parent, f.Name);
                }
            return c;
        }

        static UnityEngine.Object Blank(Type t, GameObject parent, string name)
        {
            GameObject go = Child(parent, name);
            if (t == typeof(GameObject)) return go;
            if (t == typeof(RectTransform)) { go.AddComponent<RectTransform>(); return go.transform; }
            if (t == typeof(Transform)) return go.transform;
            return go.AddComponent(t);
        }
    }
}
