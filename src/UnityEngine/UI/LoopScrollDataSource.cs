/*
 * Data sources fill a cell transform for a given index. One sends the index itself as a
 * "ScrollCellIndex" message, and the other sends the array element at that index as
 * "ScrollCellContent". LoopScrollPrefabSource creates its SG.ResourceManager pool on the first
 * GetObject call, then runs the optional addBehaviour hook on each fetched object. On return it
 * broadcasts "ScrollCellReturn" before handing the object back to the pool.
 */
namespace UnityEngine.UI
{
    public abstract class LoopScrollDataSource
    {
        public abstract void ProvideData(Transform transform, int idx);
    }

    public class LoopScrollSendIndexSource : LoopScrollDataSource
    {
        /// <summary>
        /// The private constructor makes this shared Instance the only one.
        /// </summary>
        public static readonly LoopScrollSendIndexSource Instance = new LoopScrollSendIndexSource();

        private LoopScrollSendIndexSource() { }

        override public void ProvideData(Transform transform, int idx)
        {
            transform.SendMessage("ScrollCellIndex", idx);
        }
    }

    public class LoopScrollArraySource<T> : LoopScrollDataSource
    {
        T[] objectsToFill;

        public LoopScrollArraySource(T[] objectsToFill)
        {
            this.objectsToFill = objectsToFill;
        }

        override public void ProvideData(Transform transform, int idx)
        {
            // idx must lie within objectsToFill; the element is passed to the cell as the message
            // argument.
            transform.SendMessage("ScrollCellContent", objectsToFill[idx]);
        }
    }

    [System.Serializable]
    public class LoopScrollPrefabSource
    {
        public string prefabName;
        public int poolSize = 5;

        public System.Action<GameObject> addBehaviour;

        bool inited = false;

        public virtual GameObject GetObject()
        {
            if (!inited)
            {
                // Runs only once per source, so later changes to prefabName or poolSize do not
                // resize the pool that already exists.
                SG.ResourceManager.Instance.InitPool(prefabName, poolSize, SG.PoolInflationType.DOUBLE);
                inited = true;
            }
            GameObject go = SG.ResourceManager.Instance.GetObjectFromPool(prefabName, true, 0);
            if (addBehaviour != null)
            {
                addBehaviour(go);
            }
            return go;
        }

        public virtual void ReturnObject(Transform go)
        {
            // DontRequireReceiver lets cells that have no ScrollCellReturn handler return without
            // Unity logging an error.
            go.BroadcastMessage("ScrollCellReturn", SendMessageOptions.DontRequireReceiver);
            SG.ResourceManager.Instance.ReturnObjectToPool(go.gameObject);

        }
    }
}
