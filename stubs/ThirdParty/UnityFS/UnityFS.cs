// Stand-in for UnityFS (no Unity here): assets load at once from the Resources root; handlers added later run at once.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityFS.Utils;

namespace UnityFS
{
    public class UAsset
    {
        readonly UnityEngine.Object obj;

        public string assetPath { get; }

        internal UAsset(string assetPath, Type type)
        {
            this.assetPath = assetPath;
            obj = Resources.Load(ResourcesPath(assetPath), type);
        }

        // "Assets/.../Resources/a/b.prefab" or "a/b.prefab" -> "a/b".
        static string ResourcesPath(string path)
        {
            int r = path.LastIndexOf("Resources/", StringComparison.Ordinal);
            if (r >= 0) path = path.Substring(r + "Resources/".Length);
            int dot = path.LastIndexOf('.');
            return dot > path.LastIndexOf('/') ? path.Substring(0, dot) : path;
        }

        public event Action<UAsset> completed { add { value(this); } remove { } }

        public T GetObject<T>() where T : UnityEngine.Object { return obj as T; }
    }

    public class UAssets
    {
        readonly List<UAsset> assets;

        internal UAssets(List<UAsset> assets) { this.assets = assets; }

        public event Action<UAssets> completed { add { value(this); } remove { } }

        public List<UAsset> GetUAssets() { return assets; }
    }

    public static class ResourceManager
    {
        public static UAsset LoadAsset<T>(string assetPath) where T : UnityEngine.Object
        {
            return new UAsset(assetPath, typeof(T));
        }

        public static UAsset LoadAsset<T>(string assetPath, Action<UAsset> callback) where T : UnityEngine.Object
        {
            var a = LoadAsset<T>(assetPath);
            a.completed += callback;
            return a;
        }

        public static UAssets LoadAssets(string[] assetPaths)
        {
            var list = new List<UAsset>();
            foreach (var p in assetPaths) list.Add(LoadAsset<UnityEngine.Object>(p));
            return new UAssets(list);
        }

        public static PrefabLoader Instantiate(string assetPath)
        {
            return PrefabLoader.Load(LoadAsset<GameObject>(assetPath));
        }
    }

    // Downloads never happen here, so there is nothing to cancel.
    public static class JobScheduler
    {
        public static void Clear() { }
    }
}

namespace UnityFS.Utils
{
    // A "PrefabLoader" object that instantiates the prefab at the scene root (not under itself), so destroying
    // the loader leaves the instance alone.
    public class PrefabLoader : MonoBehaviour
    {
        public GameObject target { get; private set; }

        internal static PrefabLoader Load(UAsset asset)
        {
            var loader = new GameObject("PrefabLoader").AddComponent<PrefabLoader>();
            var prefab = asset.GetObject<GameObject>();
            if (prefab != null)
            {
                loader.target = Instantiate(prefab);
                AssetHandle.Attach(loader.target, asset);
            }
            return loader;
        }

        public event Action<PrefabLoader> completed { add { value(this); } remove { } }

        public void DestroyAfter(float seconds) { Destroy(gameObject, seconds); }
    }

    // Keeps a loaded asset referenced for as long as the object it is attached to lives.
    public class AssetHandle : MonoBehaviour
    {
        UAsset asset;

        public static void Attach(GameObject target, UAsset asset)
        {
            target.AddComponent<AssetHandle>().asset = asset;
        }

        public static void UnAttach(GameObject target)
        {
            foreach (var h in target.GetComponents<AssetHandle>()) Destroy(h);
        }
    }
}
