// Stand-in for LoopScrollRect's EasyObjectPool (no Unity here): named pools of inactive prefab copies under "ResourceManager".
using System.Collections.Generic;
using UnityEngine;

namespace SG
{
    public class ResourceManager : MonoBehaviour
    {
        static ResourceManager instance;
        readonly Dictionary<string, Pool> pools = new Dictionary<string, Pool>();

        /// <summary>
        /// The first use creates a GameObject named "ResourceManager"; every pool's root is
        /// parented under it.
        /// </summary>
        public static ResourceManager Instance => instance != null ? instance : (instance = new GameObject("ResourceManager").AddComponent<ResourceManager>());

        public void InitPool(string poolName, int size, PoolInflationType type = PoolInflationType.DOUBLE)
        {
            // An existing pool is kept as is; the size and type of a later call are ignored.
            if (pools.ContainsKey(poolName)) return;
            var prefab = Resources.Load<GameObject>(poolName);
            if (prefab == null) { Debug.LogError("[ResourceManager] Invalide prefab name for pooling :" + poolName); return; }
            pools[poolName] = new Pool(poolName, prefab, transform, size, type);
        }

        public GameObject GetObjectFromPool(string poolName, bool autoActive = true, int autoCreate = 0)
        {
            // With autoCreate above 0, a missing pool is made with autoCreate as its size and
            // growth by one.
            if (!pools.ContainsKey(poolName) && autoCreate > 0) InitPool(poolName, autoCreate, PoolInflationType.INCREMENT);
            if (!pools.TryGetValue(poolName, out var pool)) { Debug.LogError("[ResourceManager]:Invalid pool name specified: " + poolName); return null; }
            return pool.Next(autoActive);
        }

        public void ReturnObjectToPool(GameObject go)
        {
            var po = go.GetComponent<PoolObject>();
            if (po == null) Debug.LogWarning("Specified object is not a pooled instance: " + go.name);
            else if (pools.TryGetValue(po.poolName, out var pool)) pool.Return(po);
            else Debug.LogWarning("No pool available with name: " + po.poolName);
        }

        // Keeps at least one spare: when only one is left, it grows by one (INCREMENT) or by its whole size (DOUBLE).
        class Pool
        {
            readonly Stack<PoolObject> available = new Stack<PoolObject>();
            readonly Transform root;
            readonly string name;
            readonly PoolInflationType inflation;
            int inUse;

            internal Pool(string name, GameObject prefab, Transform parent, int initialCount, PoolInflationType inflation)
            {
                this.name = name;
                this.inflation = inflation;
                root = new GameObject(name + "Pool").transform;
                root.SetParent(parent, false);
                // The first copy is the template; Populate then clones from it, so a pool of size
                // 5 starts with 6 inactive copies.
                var go = Instantiate(prefab);
                var po = go.GetComponent<PoolObject>() ?? go.AddComponent<PoolObject>();
                po.poolName = name;
                Add(po);
                Populate(Mathf.Max(initialCount, 1));
            }

            void Add(PoolObject po)
            {
                po.gameObject.SetActive(false);
                // Every copy is renamed to the pool name, whether new or returned.
                po.gameObject.name = name;
                po.isPooled = true;
                po.transform.SetParent(root, false);
                available.Push(po);
            }

            void Populate(int count)
            {
                // Clones the top of the stack, which is always an inactive pooled copy.
                for (int i = 0; i < count; i++) Add(Instantiate(available.Peek()));
            }

            internal GameObject Next(bool autoActive)
            {
                // DOUBLE example: a size-5 pool starts with 6; after 5 are taken, 1 is left with
                // inUse 5, so 6 are added before the pop, leaving 6 available and inUse 6.
                if (available.Count <= 1) Populate(inflation == PoolInflationType.INCREMENT ? 1 : available.Count + inUse);
                var po = available.Pop();
                inUse++;
                po.isPooled = false;
                if (autoActive) po.gameObject.SetActive(true);
                return po.gameObject;
            }

            internal void Return(PoolObject po)
            {
                inUse--;
                // A copy already in the pool is not pushed again, so the stack never holds one
                // object twice.
                if (po.isPooled) Debug.LogWarning(po.gameObject.name + " is already in pool. Why are you trying to return it again? Check usage.");
                else Add(po);
            }
        }
    }
}
