using System;
using UnityEngine;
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
    }
}
