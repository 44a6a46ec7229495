using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    /// <summary>The asset table: prefabs that the game loads by path, array sizes, layer masks and numbers that a
    /// scene must not leave blank, and the placeholder Spine data. Each scene's file adds its own entries.</summary>
    public static class AssetTable
    {
        /// <summary>Prefabs by Resources path, built once per start.</summary>
        public static readonly Dictionary<string, Func<GameObject>> Prefabs = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> built = new Dictionary<string, GameObject>();

        public static void Install()
        {
            Prefabs.Clear();
            built.Clear();
            SceneData.Setups.Clear();
            SceneData.ArraySizes.Clear();
            SceneData.ArraySizes["UITutorialHandle.spriteGamePlay"] = 3;
            SceneData.ArraySizes["UITutorialHandle.spriteManipulate"] = 2;
            HomeScene.Assets();
            MapScene.Assets();
            GamePlayScene.Assets();
            Resources.AssetTable = Load;
        }

        static UnityEngine.Object Load(string path, Type type)
        {
            if (!built.TryGetValue(path, out GameObject prefab) && Prefabs.TryGetValue(path, out Func<GameObject> make))
                built[path] = prefab = SceneData.Prefab(make);
            if (prefab == null) return null;
            return type == typeof(GameObject) ? (UnityEngine.Object)prefab : prefab.GetComponent(type);
        }

        /// <summary>Adds a setup for every component of type T that a scene or prefab builds.</summary>
        public static void Setup<T>(Action<T> setup) where T : Component
        {
            SceneData.Setups.TryGetValue(typeof(T), out Action<Component> before);
            SceneData.Setups[typeof(T)] = c => { before?.Invoke(c); setup((T)c); };
        }
    }
}
