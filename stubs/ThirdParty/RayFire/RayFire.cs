// Stand-in for RayFire (no Unity here): plain components; a runtime shatter makes empty fragment objects under a root.
using System.Collections.Generic;
using UnityEngine;

namespace RayFire
{
    public enum ObjectType { Mesh, MeshRoot }

    public enum SimType { Dynamic, Sleeping }

    public enum FragmentMode { Runtime, Editor }

    public class RFVoronoi
    {
        public int amount = 30;
    }

    public class RFSurface
    {
        public float mScl = 1f;
    }

    public class RayfireRigid : MonoBehaviour
    {
        public ObjectType objectType = ObjectType.Mesh;
        public SimType simulationType = SimType.Dynamic;

        public void Initialize() { }
    }

    // Fragment() makes voronoi.amount blank fragments "<name>_sh_<i>" under a new "<name>_root" object placed
    // where this object is, beside it; no mesh is cut.
    public class RayfireShatter : MonoBehaviour
    {
        public enum FragLastMode { New, ToLast }

        public RFVoronoi voronoi = new RFVoronoi();
        public RFSurface material = new RFSurface();
        public FragmentMode mode = FragmentMode.Editor;
        public List<GameObject> fragmentsLast = new List<GameObject>();

        public void Fragment(FragLastMode fragmentMode = FragLastMode.New)
        {
            if (fragmentMode == FragLastMode.New) fragmentsLast.Clear();
            var root = new GameObject(name + "_root").transform;
            root.SetParent(transform.parent, false);
            root.localPosition = transform.localPosition;
            root.localRotation = transform.localRotation;
            root.localScale = transform.localScale;
            for (int i = 1; i <= voronoi.amount; i++)
            {
                var frag = new GameObject(name + "_sh_" + i);
                frag.transform.SetParent(root, false);
                fragmentsLast.Add(frag);
            }
        }
    }

    public class RayfireBomb : MonoBehaviour
    {
        public float range = 5f;
        public float strength = 1f;

        public void Explode(float delayTime) { }
    }
}
