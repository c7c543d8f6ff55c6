/*
 * Swaps this model for a pre-fractured RayFire copy when Explode is called. Start (skipped when
 * only_params is set) runs CreateModelBoom, which takes a cached copy from xrfExplodeModelCreator
 * by name or builds one. To build one, InitModelBoom clones this object beside it and strips the
 * clone's Animators, then InitRFs shatters or wraps each mesh by its cell count and AddBomb places
 * a RayfireBomb. The rigids, the shattered sources and the bomb are also stored on the copy's own
 * XRFModelExplode, so a cached copy can hand them back through ReSetParams. Explode hides the
 * original, activates the copy, initializes the rigids, fires the bomb and can schedule DestroyAll
 * through XLater.
 */
using System.Collections.Generic;
using Pathfinding;
using RayFire;
using UnityEngine;

public class XRFModelExplode : MonoBehaviour
{
    /// <summary>
    /// 只初始化参数化
    /// </summary>
    [HideInInspector]
    public bool only_params;

    /// <summary>
    /// The inactive pre-fractured copy that Explode swaps in; null until CreateModelBoom runs and
    /// again after DestroyAll.
    /// </summary>
    [HideInInspector]public GameObject model_explode;
    /// <summary>
    /// Rigids that Explode initializes; every add is mirrored in the copy's own list so a cached
    /// copy can hand them back.
    /// </summary>
    [HideInInspector]public List<RayfireRigid> rf_rigs;
    /// <summary>
    /// Source mesh objects replaced by fragments; InitRFs hides them.
    /// </summary>
    [HideInInspector]public List<GameObject> mr_gos;
    [HideInInspector]public RayfireBomb bomb;
    /// <summary>
    /// 0 means nothing is pending; Explode sets it, and OnDestroy and EditorTest cancel it.
    /// </summary>
    private int expLate;//爆炸缓存标识
    private int debugLate;//编辑器测试爆炸缓存标识

    //默认切割份数
    [Header("默认每个mesh切割份数 0隐藏 1不切 2以上插件切割")]
    public int default_cell_count = 10;
    
    //模型对应切割份数
    [System.Serializable]
    public class KeyValue
    {
        public GameObject meshrenderer;
        public int count;
    }
    [Header("对应mesh切割份数 0隐藏 1不切 2以上插件切割")]
    public List<KeyValue> cell_count_setting = new List<KeyValue>();
    
    //需要隐藏的物体
    [Header("需要隐藏的物体")]
    public List<GameObject> hide_s = new List<GameObject>();

    //爆炸位置
    [Header("爆炸位置")]
    public Vector3 v3ExplosionPosition = Vector3.zero;
    
    //爆炸强度
    [Header("爆炸力度")]
    public float fExplosionForce = 1f;

    //爆炸范围
    [Header("爆炸范围")]
    public float fExplosionRange = 1f;
    
    //爆炸后是否摧毁
    [Header("爆炸后是否销毁")]
    public bool is_after_destroy = true;
    
    //爆炸后多久销毁
    [Header("爆炸后多久销毁")]
    public float after_destroy_time = 5;
    
    /// <summary>
    /// The XRFModelExplode on model_explode; it holds the cell settings that getCellsCount reads
    /// and a second copy of the built lists and bomb.
    /// </summary>
    private XRFModelExplode forParams;

    private void Start()
    {
        // The copy's component is flagged only_params, so its own Start does not build a copy of
        // the copy.
        if (only_params)
        {
            return;
        }
        
        Init();
    }

    void Update()
    {
        
    }

    void OnDestroy()
    {
        if (this.expLate != 0)
        {
            XLater.Cancel(this.expLate);
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    private void Init()
    {
        this.CreateModelBoom();
    }

    private void InitModelBoom()
    {
        // Objects in hide_s are switched off before Instantiate so the copy starts with them
        // inactive; showHideS then turns back on only those this call turned off.
        List<GameObject> showS = this.hideHideS();

        GameObject model = gameObject;
        // Instantiate under the same parent applies this object's local pose, so the copy lines up
        // with it.
        this.model_explode = Instantiate(model, this.transform.parent);

        showHideS(showS);
        
        this.forParams = this.model_explode.GetComponent<XRFModelExplode>();
        // Animators are removed only from the copy; the original keeps its animation.
        DestroyAnims(this.model_explode);

        this.forParams.only_params = true;
        this.model_explode.name = this.model_explode.name + "_explode";
        
        this.InitRFs();
        
        // The copy's component stays disabled and the copy stays inactive until Explode activates
        // it.
        this.forParams.enabled = false;
        this.model_explode.SetActive(false);
    }

    private void CreateModelBoom()
    {
        if (this.model_explode != null)
        {
            return;
        }
        
        // The cache key prefers the first child's name; for example, an object "Tree" whose first
        // child is "Tree_01" is cached as "Tree_01".
        string modelName = this.gameObject.name;
        if (this.transform.childCount > 0)
        {
            modelName = this.transform.GetChild(0).name;
        }

        // On a miss the copy is built here and a clone of it is stored under the key. On a hit the
        // cached model moves under this object's parent at local zero, which matches this object's
        // pose only when it also sits at local zero, and its lists come back through ReSetParams.
        GameObject model = xrfExplodeModelCreator.instance.GetModel(modelName);
        if (model == null)
        {
            Debug.Log("CreateModelBoom model name: " + modelName);
            this.InitModelBoom();
            xrfExplodeModelCreator.instance.AddModel(modelName, XTools.Clone(this.model_explode));
        }
        else
        {
            model.transform.SetParent(this.transform.parent);
            model.transform.localPosition = Vector3.zero;
            model.transform.localRotation = Quaternion.identity;
            model.SetActive(false);

            this.model_explode = model;
            
            this.ReSetParams();
        }
    }

    //重置参数
    private void ReSetParams()
    {
        if (this.model_explode == null)
        {
            return;
        }
        
        this.forParams = model_explode.GetComponent<XRFModelExplode>();
        if (this.forParams == null)
        {
            return;
        }

        // Lists are taken by reference from the copy's component, where InitRFs and AddBomb stored
        // them.
        this.rf_rigs = this.forParams.rf_rigs;
        this.mr_gos = this.forParams.mr_gos;
        this.bomb = this.forParams.bomb;
    }

    /// <summary>
    /// 初始化所有实例
    /// </summary>
    private void InitRFs()
    {
        // Fresh lists are assigned to this and to the copy, each its own, since every add below
        // goes to both.
        this.rf_rigs = new List<RayfireRigid>();
        this.forParams.rf_rigs = new List<RayfireRigid>();
        this.mr_gos = new List<GameObject>();
        this.forParams.mr_gos = new List<GameObject>();
        
        //创建 rf_shatters sr_rigs bomb
        MeshRenderer mr = model_explode.GetComponent<MeshRenderer>();
        // Objects with a MeshRenderer or SkinnedMeshRenderer, on the root or below, each get a
        // handling chosen by getCellsCount.
        SkinnedMeshRenderer skinnedR = model_explode.GetComponent<SkinnedMeshRenderer>();
        MeshRenderer[] mrChildren = model_explode.GetComponentsInChildren<MeshRenderer>();
        SkinnedMeshRenderer[] skinnedChildren = model_explode.GetComponentsInChildren<SkinnedMeshRenderer>();

        List<GameObject> meshS = new List<GameObject>();
        if (mr != null) meshS.Add(mr.gameObject);
        for (int i = 0; i < mrChildren.Length; i++) meshS.Add(mrChildren[i].gameObject);
        if (skinnedR != null) meshS.Add(skinnedR.gameObject);
        for (int i = 0; i < skinnedChildren.Length; i++) meshS.Add(skinnedChildren[i].gameObject);

        if (meshS != null && meshS.Count > 0)
        {
            for (int i = 0; i < meshS.Count; i++)
            {
                GameObject go = meshS[i];
                if (go == null) continue;
                
                Transform go_tr = go.transform;
                var cell_count = this.getCellsCount(go);
                // A count of 0 or less removes the mesh from the copy, 1 keeps it whole as a
                // sleeping rigid, and 2 or more shatters it with that many Voronoi cells at
                // runtime.
                if (cell_count <= 0)
                {
                    Destroy(go_tr.gameObject);
                }
                else if (cell_count == 1)
                {
                    add_rigid(go_tr.gameObject, false);
                }
                else
                {
                    RayfireShatter rf_shatter = go_tr.gameObject.AddComponent<RayfireShatter>();
                    rf_shatter.voronoi.amount = cell_count;
                    rf_shatter.material.mScl = 1;//材质比例
                    rf_shatter.mode = FragmentMode.Runtime;
                    rf_shatter.Fragment(RayfireShatter.FragLastMode.New);
                    mr_gos.Add(go_tr.gameObject);
                    this.forParams.mr_gos.Add(go_tr.gameObject);
                    
                    // Only the parent of the first fragment is taken; it is registered as a
                    // MeshRoot rigid.
                    if (rf_shatter.fragmentsLast != null && rf_shatter.fragmentsLast.Count > 0)
                    {
                        var fragment = rf_shatter.fragmentsLast[0];
                         Transform parent = fragment.transform.parent;
                         if (parent != null)
                         {
                             add_rigid(parent.gameObject, true);
                             rf_rigs.Add(parent.GetComponent<RayfireRigid>());
                             this.forParams.rf_rigs.Add(parent.GetComponent<RayfireRigid>());
                         }
                    }
                }
            }
        }

        // The shattered sources are hidden so only their fragments show in the copy.
        for (int i = 0; i < mr_gos.Count; i++)
        {
            mr_gos[i].SetActive(false);
        }
        
        this.AddBomb();
    }

    //销毁动画
    private void DestroyAnims(GameObject go_for_params)
    {
        Animator animator = go_for_params.GetComponent<Animator>();
        if (animator != null)
        {
            Destroy(animator);
        }
        Animator[] animatorC = go_for_params.GetComponentsInChildren<Animator>();
        foreach (Animator c in animatorC)
        {
            Destroy(c);    
        }
    }

    private List<GameObject> hideHideS()
    {
        List<GameObject> showS = new List<GameObject>();
        foreach (GameObject o in hide_s)
        {
            if (o.activeSelf)
            {
                o.SetActive(false);
                showS.Add(o);
            }
        }
        return showS;
    }

    private void showHideS(List<GameObject> show_s)
    {
        foreach (GameObject o in show_s)
        {
            o.SetActive(true);
        }
    }

    private int getCellsCount(GameObject rend)
    {
        // Settings are read from the copy, where Instantiate remapped references to the copy's own
        // objects, so kv.meshrenderer can match the mesh objects found in InitRFs. With no copy
        // the result is 0. Example: default 10 and one entry giving a trunk count 1 yields 1 for
        // the trunk and 10 for every other mesh.
        if (this.forParams == null)
        {
            return 0;
        }
        
        if (this.forParams.cell_count_setting == null)
        {
            return this.forParams.default_cell_count;
        }
        
        for (int i = 0; i < this.forParams.cell_count_setting.Count; i++)
        {
            KeyValue kv = this.forParams.cell_count_setting[i];
            if (kv.meshrenderer == rend)
            {
                return kv.count;
            }
        }

        return this.default_cell_count;
    }

    /// <summary>
    /// add com
    /// </summary>
    /// <param name="go"></param>
    /// <param name="is_mesh_root"></param>
    private void add_rigid(GameObject go, bool is_mesh_root)
    {
        // An existing RayfireRigid is reused; either way it is added to both this list and the
        // copy's.
        RayfireRigid com = go.GetComponent<RayfireRigid>();
        if (com == null)
        {
            com = go.AddComponent<RayfireRigid>();
        }
        this.rf_rigs.Add(com);
        this.forParams.rf_rigs.Add(com);
        if (is_mesh_root)
        {
            com.objectType = ObjectType.MeshRoot;//预爆碎模型的节点
        }
        com.simulationType = SimType.Sleeping;//休眠
    }

    public void AddBomb()
    {
        // Needs the copy to exist, and forParams must be set because the bomb is also stored
        // there. Any bomb from an earlier build is destroyed first.
        if (this.model_explode == null)
        {
            return;
        }
        
        if (this.bomb != null && this.bomb.gameObject)
        {
            Destroy(this.bomb.gameObject);
        }
        
        GameObject bombGO = new GameObject("bomb");
        this.bomb = bombGO.AddComponent<RayfireBomb>();
        this.bomb.transform.SetParent(this.model_explode.transform);
        // The bomb sits at v3ExplosionPosition in the copy's local space, with range and strength
        // from the inspector values.
        this.bomb.transform.localPosition = v3ExplosionPosition;
        this.bomb.range = fExplosionRange;
        this.bomb.strength = fExplosionForce;
        
        this.forParams.bomb = this.bomb;
    }
    
    /// <summary>
    /// 测试爆炸
    /// </summary>
    public void EditorTest()
    {
        // Cancels a pending destroy and an earlier test, rebuilds the copy fresh, then explodes
        // 1.5 seconds later.
        if (this.expLate != 0)
        {
            XLater.Cancel(this.expLate);
            this.expLate = -1;
        }
        
        if (this.debugLate != 0)
        {
            XLater.Cancel(this.debugLate);
        }
        
        this.TestResetAll();
        this.debugLate = XLater.Do(this.Explode, 1.5f, false);
    }

    /// <summary>
    /// 爆炸
    /// </summary>
    public void Explode()
    {
        // Returns once the original is inactive, so a second call does nothing until the original
        // is shown again; otherwise model_explode must already exist.
        if (!this.gameObject.activeSelf)
        {
            return;
        }
        
        Transform parentTr = this.transform.parent;
        if (parentTr != null)
        {
            // A Collider on the parent is switched off along with the original.
            Collider collider = parentTr.GetComponent<Collider>();
            if (collider != null)
            {
                collider.enabled = false;
            }
        }
        
        this.gameObject.SetActive(false);
        this.model_explode.SetActive(true);
        // Rigids are initialized after the copy is active and before the bomb fires.
        for (int i = 0; i < rf_rigs.Count; i++)
        {
            rf_rigs[i].Initialize();
        }

        if (this.bomb != null)
        {
            this.bomb.Explode(0);//这里传入time在爆炸后会以此时间切换动态模式
        }
        
        // 爆炸后销毁
        if (is_after_destroy)
        {
            // With the default 5 seconds, the copy is destroyed 5 seconds after the blast; the
            // stored id lets OnDestroy and EditorTest cancel it.
            this.expLate = XLater.Do(this.DestroyAll, after_destroy_time, false);
        }
    }
    
    /// <summary>
    /// 测试重置
    /// </summary>
    private void TestResetAll()
    {
        // Unlike CreateModelBoom, this always builds a new copy and skips the cache.
        this.DestroyAll();
        
        gameObject.SetActive(true);
        this.InitModelBoom();
    }

    /// <summary>
    /// destroy爆炸
    /// </summary>
    private void DestroyAll()
    {
        // Clearing forParams too makes getCellsCount return 0 until the next build.
        if (this.model_explode != null)
        {
            Destroy(this.model_explode);
            this.model_explode = null;
            this.forParams = null;
        }
    }
}
